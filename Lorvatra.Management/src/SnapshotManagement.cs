/*
 * Keeps snapshot images as .jpg files in the base class's Directory and lists, saves, deletes and
 * renames them. A snapshot name maps to a path as the directory, a backslash, the name and ".jpg".
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;

namespace Lorvatra.Management
{
    /// <summary>
    /// 快照管理类
    /// </summary>
    public class SnapshotManagement : BaseManagement
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="directory">目录</param>
        public SnapshotManagement(string directory)
            : base(directory)
        {
        }

        /// <summary>
        /// 获取快照列表
        /// </summary>
        /// <returns>快照文件路径列表</returns>
        public List<string> GetSnapshots()
        {
            List<string> snapshots = new List<string>();
            // A missing directory gives an empty list. The extension test ignores case, so ".JPG"
            // files are listed too.
            if (System.IO.Directory.Exists(this.Directory))
            {
                List<string> fileInfo = System.IO.Directory.GetFiles(this.Directory).ToList();
                snapshots.AddRange(fileInfo.Where(x => Path.GetExtension(x).ToLower() == ".jpg"));
            }
            return snapshots;
        }
        /// <summary>
        /// 添加快照
        /// </summary>
        /// <param name="bmp">快照图片</param>
        /// <param name="name">快照名称</param>
        /// <returns>快照图片路径</returns>
        public string AddSnapshot(Bitmap bmp, string name)
        {
            string outputFile = string.Format("{0}\\{1}.jpg", this.Directory, name);
            // File.Create replaces any file of the same name; the stream closes after the JPEG is
            // written.
            using (FileStream stream = File.Create(outputFile)) bmp.Save(stream, ImageFormat.Jpeg);
            return outputFile;
        }
        /// <summary>
        /// 删除快照
        /// </summary>
        /// <param name="name">快照名称</param>
        public void RemoveSnapshot(string name)
        {
            string file = string.Format("{0}\\{1}.jpg", this.Directory, name);
            // A missing file is silently ignored.
            if (File.Exists(file))
            {
                File.Delete(file);
            }
        }
        /// <summary>
        /// 重命名快照
        /// </summary>
        /// <param name="path">快照文件路径</param>
        /// <param name="name">快照新名称</param>
        /// <returns>快照新路径</returns>
        /// <exception cref="Exception">快照文件不存在</exception>
        public string Rename(string path, string name)
        {
            string filePath = string.Empty;
            if (File.Exists(path))
            {
                // The renamed file stays in the same directory and always gets ".jpg"; File.Move
                // throws if that path already exists.
                filePath = string.Format("{0}\\{1}.jpg", Path.GetDirectoryName(path), name);
                File.Move(path, filePath);
            }
            else
            {
                throw new Exception(string.Format("文件：{0}不存在", path));
            }
            return filePath;
        }
    }
}
