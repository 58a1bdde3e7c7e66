using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
namespace Lorvatra.Management
{
    /// <summary>
    /// Manages the "maps" folder, where each subfolder is one map named after its solution file.
    /// </summary>
    public class MapManagementCollection : BaseManagement
    {
        /// <summary>
        /// 初始化 <code>MapManagementCollection</code> 类的新实例
        /// </summary>
        /// <param name="directory">文件目录</param>
        public MapManagementCollection(string directory)
            : base(directory)
        {

        }
       /// <summary>
        /// 获取地图方案管理器集合；
       /// </summary>
        public List<MapManagement> GetMapManagements()
        {
            List<MapManagement> list = new List<MapManagement>();
            // Every subfolder is treated as a map. Building its manager creates the map's
            // subfolders.
            var dirs = System.IO.Directory.GetDirectories(this.Directory);
            foreach (var dir in dirs)
            {
                if (System.IO.Directory.Exists(dir))
                {
                    MapManagement management = new MapManagement(dir);
                    if (management != null)
                    {
                        list.Add(management);
                    }
                }
            }
            return list;
        }
        /// <summary>
        /// 添加项目方案管理器；
        /// </summary>
        public MapManagement AddMapManagement(string soluPath)
        {
            // A path ending in "city.proj" gives the folder "city"; when that folder holds the map
            // of another solution with the same file name, "city(1)", "city(2)"... is used.
            string soluName = Path.GetFileNameWithoutExtension(soluPath);

            string mapDirectory = string.Format("{0}\\{1}", this.Directory, soluName);
            for (int i = 1; File.Exists(string.Format("{0}\\config.db", mapDirectory)) && new MapConfigDatabase(string.Format("{0}\\config.db", mapDirectory)).MapTable.GetProjectRecord()?.ProjectPath != soluPath; i++)
            {
                mapDirectory = string.Format("{0}\\{1}({2})", this.Directory, soluName, i);
            }
            // Create rewrites config.db when the folder already holds this solution's map.
            return MapManagement.Create(mapDirectory, soluPath);
        }
        /// <summary>
        /// 获取项目方案管理器；
        /// </summary>
        public MapManagement GetMapManagement(string name)
        {
            MapManagement manager = null;
            string dir = string.Format("{0}\\{1}", this.Directory,name);
            if (System.IO.Directory.Exists(dir))
            {
                // Returns null when the folder is missing.
                manager = new MapManagement(dir);
            }
            return manager;
        }
        /// <summary>
        /// 移除工作目录下的地图管理器
        /// </summary>
        public void RemoveProjectManagement(string name)
        {
            string directory = string.Format("{0}\\{1}", this.Directory, name);
            if (System.IO.Directory.Exists(directory))
            {
                // Deletes recursively, with the map's database, snapshots, pictures and documents.
                System.IO.Directory.Delete(directory,true);
            }
        }

    }
}
