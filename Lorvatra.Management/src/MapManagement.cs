/*
 * Manages one map folder. It opens config.db and sets up managers for the analysisResult,
 * snapshot, snapshotConfig, document and picture subfolders, each of which creates its folder when
 * missing. Create first builds the manager, which fixes the config path, and then writes a fresh
 * config.db at that path. ReName moves the whole folder and runs Configure again, so the database
 * object and every sub-manager are rebuilt on the new paths.
 */
using System.Data.SQLite;
using System.IO;


namespace Lorvatra.Management
{
    public class MapManagement : BaseManagement
    {
        #region Properties

        private AnalysisResultManagement _analysisResultManagement;
        /// <summary>
        /// 分析结果管理器；
        /// </summary>
        public AnalysisResultManagement AnalysisResultManagement
        {
            get { return _analysisResultManagement; }
            set { _analysisResultManagement = value; }
        }
        private MapConfigDatabase _mapConfigDatabase = null;
        /// <summary>
        /// 数据库管理器；
        /// </summary>
        public MapConfigDatabase MapConfigDatabase
        {
            get { return _mapConfigDatabase; }
            set { _mapConfigDatabase = value; }
        }
        private SnapshotManagement _snapshotManagement = null;
        /// <summary>
        /// 快照文件管理器；
        /// </summary>
        public SnapshotManagement SnapshotManagement
        {
            get { return _snapshotManagement; }
            set { _snapshotManagement = value; }
        }
        private SnapshotConfigManagement _snapshotConfigManagement = null;
        /// <summary>
        /// 快照配置管理器；
        /// </summary>
        public SnapshotConfigManagement SnapshotConfigManagement
        {
            get { return _snapshotConfigManagement; }
            set { _snapshotConfigManagement = value; }
        }

        
        private DocumentManagement _documentManagement;
        /// <summary>
        /// 图文资料管理器
        /// </summary>
        public DocumentManagement DocumentManagement
        {
            get { return _documentManagement; }
            set { _documentManagement = value; }
        }
        private PictureManagement _pictureManagement;
        /// <summary>
        /// 图片管理器
        /// </summary>
        public PictureManagement PictureManagement
        {
            get { return _pictureManagement; }
            set { _pictureManagement = value; }
        }
        #endregion
        #region Methods

        /// <summary>
        /// 构造方法，实例化地图方案；
        /// </summary>
        /// <param name="directory">地图工作目录；</param>
        public MapManagement(string directory)
            : base(directory)
        {
           
            this.Configure();
        }
      /// <summary>
      /// 配置管理器
      /// </summary>
        private void Configure()
        {
            // Example: directory D:\h\maps\city gives D:\h\maps\city\config.db,
            // D:\h\maps\city\snapshot, D:\h\maps\city\picture and so on.
            string dbPath = string.Format("{0}\\{1}.db", this.Directory, "config");
            string snapshotDir = string.Format("{0}\\snapshot", this.Directory);
            string snapshotConfigDir = string.Format("{0}\\snapshotConfig", this.Directory);
            string pictureDir = string.Format("{0}\\picture", this.Directory);
            string docDir = string.Format("{0}\\document", this.Directory);
            string analysisDir = string.Format("{0}\\analysisResult", this.Directory);
            this.AnalysisResultManagement = new AnalysisResultManagement(analysisDir);

            // The database object is built here even before MapManagement.Create writes the file.
            this.MapConfigDatabase = new MapConfigDatabase(dbPath);
            this.SnapshotManagement = new SnapshotManagement(snapshotDir);
            this.SnapshotConfigManagement = new SnapshotConfigManagement(snapshotConfigDir);
            this.DocumentManagement = new DocumentManagement(docDir);
            this.PictureManagement = new PictureManagement(pictureDir);

        }
        public static MapManagement Create(string mapDirectory, string soluPath)
        {
            MapManagement management = new MapManagement(mapDirectory);
            // MapConfigDatabase.Create replaces any file at that path, and the object it returns
            // is not kept. The manager keeps the MapConfigDatabase built by Configure, which
            // points at the same file.
            MapConfigDatabase.Create(management.MapConfigDatabase.FileName, soluPath);
            return management;
        }
        public override bool ReName(string name)
        {
            string oldName = this.Directory;
            // Example: D:\h\maps\city renamed to town becomes D:\h\maps\town. Directory.Move
            // throws if the target already exists, which leaves the manager unchanged.
            string destName = string.Format("{0}\\{1}", System.IO.Directory.GetParent(this.Directory), name);
            System.IO.Directory.Move(oldName, destName);
            this.Directory = destName;
            // Configure must run after Directory changes; otherwise the database and the
            // sub-managers would keep paths under the old folder.
            this.Configure();
            return true;
        }


        #endregion



    }
}
