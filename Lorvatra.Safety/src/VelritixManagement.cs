/*
 * Builds a file's opening password by placing its file name, with directory and extension removed,
 * between two fixed strings.
 */
using System.IO;

namespace Lorvatra.Safety
{
    public class VelritixManagement
    {
        /// <summary>
        /// 根据传入的文件名称转换文件打开密码。
        /// 密码加密由三部分组成：
        /// 密钥的前半部分，文件名称的中间部分和密钥的后半部分。
        /// </summary>
        /// <param name="filePath">文档的绝对路径</param>
        public static string GetPassWords(string filePath)
        {
            string sFirst = "<PASSWORD_PREFIX>";
            string sLast = "<PASSWORD_SUFFIX>";
            // Only the last extension is dropped, so a path ending in data.tar.gz contributes
            // data.tar.
            var sResult = $"{sFirst}{Path.GetFileNameWithoutExtension(filePath)}{sLast}";
            return sResult;
        }
    }
}
