/*
 * Base of the folder-backed managers. Its constructor creates the working directory when it is
 * missing, so a new manager starts on an existing folder, and setting Directory raises a change
 * notification through NotifyClass.
 */
using System;
using System.IO;
namespace Lorvatra.Management
{
    /// <summary>
    /// 基本管理器
    /// </summary>
    public class BaseManagement : NotifyClass
    {
        private string _directory;
        /// <summary>
        /// 工作目录
        /// </summary>
        public string Directory
        {
            get { return _directory; }
            set
            {
                _directory = value;
                this.OnPropertyChanged("Directory");
            }
        }
        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="directory">工作目录</param>
        public BaseManagement(string directory)
        {
            if (!System.IO.Directory.Exists(directory))
            {
                System.IO.Directory.CreateDirectory(directory);
            }
            this.Directory = directory;
        }

        /// <summary>
        /// Managers that support renaming override this; the base refuses with
        /// NotSupportedException.
        /// </summary>
        public virtual bool ReName(string name)
        {
            throw new NotSupportedException();
        }
    }
}
