// Stand-in for DotSpatial.Data.DataManager (DotSpatial is not served): only the shared instance and
// its progress handler are called.
namespace DotSpatial.Data
{
    public class DataManager
    {
        private static DataManager _defaultDataManager;

        public static DataManager DefaultDataManager
        {
            get { return _defaultDataManager ?? (_defaultDataManager = new DataManager()); }
            set { _defaultDataManager = value; }
        }

        public IProgressHandler ProgressHandler { get; set; }
    }
}
