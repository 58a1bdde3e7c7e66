/*
 * Stores a file path and derives a display name from it, raising change notifications for both;
 * renaming is left to subclasses.
 */
using System.IO;

namespace Lorvatra
{
    /// <summary>
    /// 抽象文件基类
    /// </summary>
    public abstract class BaseFile : NotifyClass, IBaseFile
    {
        private string _fileName;
        private string _name;
        /// <summary>
        /// SQLite文件路径
        /// </summary>
        public virtual string FileName
        {
            get { return _fileName; }
            set
            {
                _fileName = value;
                // The FileName notification fires before Name is updated, so handlers see the new
                // path but still the old Name; e.g. "data\shop.db" then gives Name "shop".
                OnPropertyChanged("FileName");
                Name = Path.GetFileNameWithoutExtension(FileName);
            }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; OnPropertyChanged("Name"); }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="fileName">数据库文件路径</param>
        public BaseFile(string fileName)
        {
            FileName = fileName;
        }

        /// <summary>
        /// 重命名；可重命名的文件重写此方法，基类不支持
        /// </summary>
        public virtual bool ReName(string name)
        {
            // Subclasses that support renaming override this; the base version always throws.
            throw new System.NotSupportedException();
        }
    }
}
