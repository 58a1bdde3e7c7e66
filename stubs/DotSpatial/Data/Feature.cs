// Stand-in for DotSpatial.Data.Feature (DotSpatial is not served): a geometry and its attribute row.
using System.Data;

namespace DotSpatial.Data
{
    public class Feature : IFeature
    {
        public Feature()
        {
        }

        public Feature(IGeometry geometry)
        {
            Geometry = geometry;
        }

        public IGeometry Geometry { get; set; }
        public DataRow DataRow { get; set; }
        public IFeatureSet ParentFeatureSet { get; set; }

        public FeatureType FeatureType
        {
            get { return FeatureTypeOf(Geometry); }
        }

        internal static FeatureType FeatureTypeOf(IGeometry geometry)
        {
            if (geometry is IPoint) return FeatureType.Point;
            if (geometry is IMultiPoint) return FeatureType.MultiPoint;
            if (geometry is ILineString || geometry is IMultiLineString) return FeatureType.Line;
            if (geometry is IPolygon || geometry is IMultiPolygon) return FeatureType.Polygon;
            return FeatureType.Unspecified;
        }
    }
}
