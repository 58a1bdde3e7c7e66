// Stand-in for DotSpatial.Symbology's point, line and polygon layers (DotSpatial is not served): a
// feature set drawn with the symbolizer of its scheme's first category; disposing the layer
// disposes the feature set.
using DotSpatial.Data;

namespace DotSpatial.Symbology
{
    public abstract partial class FeatureLayer
    {
        protected FeatureLayer(IFeatureSet featureSet, IFeatureScheme scheme)
            : this(featureSet)
        {
            Symbology = scheme;
            foreach (var category in scheme.GetCategories())
            {
                Symbolizer = category.Symbolizer;
                break;
            }
        }

        protected override void Dispose(bool disposeManagedResources)
        {
            DataSet?.Dispose();
            base.Dispose(disposeManagedResources);
        }
    }

    public class PointLayer : FeatureLayer, IPointLayer
    {
        public PointLayer(IFeatureSet featureSet) : base(featureSet, new PointScheme())
        {
        }
    }

    public class LineLayer : FeatureLayer
    {
        public LineLayer(IFeatureSet featureSet) : base(featureSet, new LineScheme())
        {
        }
    }

    public class PolygonLayer : FeatureLayer, IPolygonLayer
    {
        public PolygonLayer(IFeatureSet featureSet) : base(featureSet, new PolygonScheme())
        {
        }
    }
}
