// Stand-in for DotSpatial.Symbology.FeatureLayer and its point, line and polygon layers (DotSpatial
// is not served): a feature set and the symbolizer its features are drawn with; disposing the
// layer disposes the feature set.
using System;
using System.Collections.Generic;
using DotSpatial.Data;

namespace DotSpatial.Symbology
{
    public abstract class FeatureLayer : IFeatureLayer, IDisposable
    {
        protected FeatureLayer(IFeatureSet featureSet, IFeatureSymbolizer symbolizer)
        {
            DataSet = featureSet;
            Symbolizer = symbolizer;
        }

        public IFeatureSet DataSet { get; }
        public IFeatureSymbolizer Symbolizer { get; set; }
        public ICollection<IFeature> Selection { get; } = new List<IFeature>();

        public void Dispose()
        {
            DataSet.Dispose();
        }
    }

    public class PointLayer : FeatureLayer
    {
        public PointLayer(IFeatureSet featureSet) : base(featureSet, new PointSymbolizer())
        {
        }
    }

    public class LineLayer : FeatureLayer
    {
        public LineLayer(IFeatureSet featureSet) : base(featureSet, new LineSymbolizer())
        {
        }
    }

    public class PolygonLayer : FeatureLayer
    {
        public PolygonLayer(IFeatureSet featureSet) : base(featureSet, new PolygonSymbolizer())
        {
        }
    }
}
