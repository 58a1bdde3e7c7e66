// Stand-in for DotSpatial.Data.IFeatureSet (DotSpatial is not served).
using System.Data;

namespace DotSpatial.Data
{
    public interface IFeatureSet : IDataSet
    {
        IFeatureList Features { get; }
        FeatureType FeatureType { get; set; }
        DataTable DataTable { get; set; }
        IFeature AddFeature(IGeometry geometry);
        int NumRows();
        DataColumn[] GetColumns();
        int[] GetCounts(string[] expressions, ICancelProgressHandler progressHandler, int maxSampleSize);
        void UpdateExtent();
    }
}
