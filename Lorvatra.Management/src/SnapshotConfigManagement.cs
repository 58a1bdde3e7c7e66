/*
 * Manages snapshot configuration database files kept in the base class's Directory. It lists,
 * opens, creates and deletes files ending in SnapshotConfigDatabase.Extension. Paths are built as
 * the directory, a backslash, the name and the extension.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;
using System.IO;
using System.Data.SQLite;
using System.Runtime.Serialization.Formatters.Binary;

namespace Lorvatra.Management
{
    /// <summary>
    /// 快照配置管理类
    /// </summary>
    public class SnapshotConfigManagement : BaseManagement
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="directory">目录</param>
        public SnapshotConfigManagement(string directory)
            : base(directory)
        {
        }

        /// <summary>
        /// 获取快照配置列表
        /// </summary>
        /// <returns>快照配置列表</returns>
        public ObservableCollection<SnapshotConfigDatabase> GetSnapshotConfigDatabases()
        {
            // Only files directly in the directory are considered. Each path is lowercased, and
            // its ending is compared with Extension as given. A database object is built for every
            // match, in the order GetFiles returns them.
            string[] files = System.IO.Directory.GetFiles(this.Directory);

            var selectedFiles = from x in files
                                where x.ToLower().EndsWith(SnapshotConfigDatabase.Extension)
                                select x;
            ObservableCollection<SnapshotConfigDatabase> databases = new ObservableCollection<SnapshotConfigDatabase>();
            SnapshotConfigDatabase database = null;
            foreach (string selectedFile in selectedFiles)
            {
                database = new SnapshotConfigDatabase(selectedFile);
                databases.Add(database);
            }
            return databases;
        }
        /// <summary>
        /// 打开快照配置
        /// </summary>
        /// <param name="name">快照配置名</param>
        /// <returns>快照配置数据库</returns>
        public SnapshotConfigDatabase GetSnapshotConfigDatabase(string name)
        {
            string fileName = string.Format("{0}\\{1}{2}", this.Directory, name, SnapshotConfigDatabase.Extension);
            SnapshotConfigDatabase db = null;
            // Returns null when no file with that name exists.
            if (File.Exists(fileName))
            {
                db = new SnapshotConfigDatabase(fileName);
            }

            return db;
        }
        /// <summary>
        /// 添加快照
        /// </summary>
        /// <param name="name">快照名称</param>
        /// <returns>快照配置</returns>
        public SnapshotConfigDatabase AddSnapshotConfigDatabase(string name)
        {
            string fileName = string.Format("{0}\\{1}{2}", this.Directory, name, SnapshotConfigDatabase.Extension);
            // The file is created first and then opened as a new database object.
            SnapshotConfigDatabase.Create(fileName);
            return new SnapshotConfigDatabase(fileName);
        }
        /// <summary>
        /// 删除快照配置
        /// </summary>
        /// <param name="fileName">快照配置名</param>
        public void RemoveSnapshotConfigDatabase(string fileName)
        {
            // Only a path ending in the extension is deleted, and any other path throws.
            // File.Delete raises no error when the file is already gone.
            if (fileName.ToLower().EndsWith(SnapshotConfigDatabase.Extension))
            {
                File.Delete(fileName);
            }
            else
            {
                throw new Exception(string.Format("文件{0}类型错误！", fileName));
            }

        }
    }
}
