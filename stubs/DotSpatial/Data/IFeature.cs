// Stand-in for DotSpatial.Data.IFeature (DotSpatial is not served).
using System.Data;

namespace DotSpatial.Data
{
    public interface IFeature
    {
        IGeometry Geometry { get; set; }
        DataRow DataRow { get; set; }
        FeatureType FeatureType { get; }
        IFeatureSet ParentFeatureSet { get; set; }
    }
}
