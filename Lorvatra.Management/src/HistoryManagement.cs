/*
 * Root of a history folder. OpenOrCreateHistoryManagement makes sure the folder and its maps and
 * analysis subfolders exist, then attaches a MapManagementCollection over maps and an
 * AnalysisManagement over analysis. The plain constructor only sets the directory and leaves both
 * managers null, so code that reads them needs an instance from the factory method.
 */
using System.IO;

namespace Lorvatra.Management
{
    /// <summary>
    /// 操作历史管理器
    /// </summary>
    public class HistoryManagement : BaseManagement
    {
        #region Properties

        /// <summary>
        /// Filled in by OpenOrCreateHistoryManagement; it stays null after the plain constructor.
        /// </summary>
        private MapManagementCollection _mapManagementCollection;
        /// <summary>
        /// 地图方案管理器
        /// </summary>
        public MapManagementCollection MapManagementCollection
        {
            get { return _mapManagementCollection; }
            set { _mapManagementCollection = value; }
        }

        private AnalysisManagement _analysisManagement;
        /// <summary>
        /// 分析历史管理器
        /// </summary>
        public AnalysisManagement AnalysisManagement
        {
            get { return _analysisManagement; }
            set { _analysisManagement = value; }
        }

        #endregion Properties

        #region Methods
        public HistoryManagement(string directory)
            : base(directory)
        {
            
        }

        public static HistoryManagement OpenOrCreateHistoryManagement(string historyDirectory)
        {
            if (!System.IO.Directory.Exists(historyDirectory))
            {
                System.IO.Directory.CreateDirectory(historyDirectory);
            }
            HistoryManagement management = new HistoryManagement(historyDirectory);
            // Example: D:\h gives D:\h\maps and D:\h\analysis.
            string mapCollectionDirectory = string.Format("{0}\\maps", historyDirectory);
            string analysisDirectory = string.Format("{0}\\analysis", historyDirectory);
            if (!System.IO.Directory.Exists(mapCollectionDirectory))
            {
                System.IO.Directory.CreateDirectory(mapCollectionDirectory);
            }

            if (!System.IO.Directory.Exists(analysisDirectory))
            {
                System.IO.Directory.CreateDirectory(analysisDirectory);
            }
            management.MapManagementCollection = new MapManagementCollection(mapCollectionDirectory);
            management.AnalysisManagement = new AnalysisManagement(analysisDirectory);
            return management;
        }

        #endregion Methods
    }
}
