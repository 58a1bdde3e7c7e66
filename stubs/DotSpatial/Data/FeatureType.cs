// Stand-in for DotSpatial.Data.FeatureType (DotSpatial is not served).
namespace DotSpatial.Data
{
    public enum FeatureType
    {
        Unspecified,
        Point,
        Line,
        Polygon,
        MultiPoint
    }
}
