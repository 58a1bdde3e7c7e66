// Stand-in for DotSpatial.Symbology.FeatureLayer, the point and polygon layer interfaces and the
// feature-type exceptions (DotSpatial is not served): a layer over a feature set with its scheme,
// symbolizers and selection; the point, line and polygon layers. Nothing is drawn; disposing the
// layer disposes the feature set.
using System;
using System.Collections.Generic;
using DotSpatial.Data;

namespace DotSpatial.Symbology
{
    public interface IPointLayer : IFeatureLayer
    {
    }

    public interface IPolygonLayer : IFeatureLayer
    {
    }

    public abstract class FeatureLayer : Layer, IFeatureLayer
    {
        protected FeatureLayer(IFeatureSet featureSet)
            : this(featureSet, null, null)
        {
        }

        /// <summary>
        /// The layer's extent starts as the feature set's.
        /// </summary>
        protected FeatureLayer(IFeatureSet featureSet, ICollection<ILayer> container, IProgressHandler progressHandler)
            : base(container)
        {
            ProgressHandler = progressHandler;
            DataSet = featureSet;
            if (featureSet != null) MyExtent = featureSet.Extent;
        }

        public new IFeatureSet DataSet
        {
            get { return base.DataSet as IFeatureSet; }
            set { base.DataSet = value; }
        }

        public IFeatureSymbolizer Symbolizer { get; set; }
        public IFeatureSymbolizer SelectionSymbolizer { get; set; }
        public IFeatureScheme Symbology { get; set; }
        public ICollection<IFeature> Selection { get; } = new List<IFeature>();

        public void Select(IFeature feature)
        {
            Selection.Add(feature);
        }

        protected override void Dispose(bool disposeManagedResources)
        {
            if (disposeManagedResources) DataSet?.Dispose();
        }
    }

    public class PointLayer : FeatureLayer
    {
        public PointLayer(IFeatureSet featureSet) : base(featureSet)
        {
            Symbolizer = new PointSymbolizer();
        }
    }

    public class LineLayer : FeatureLayer
    {
        public LineLayer(IFeatureSet featureSet) : base(featureSet)
        {
            Symbolizer = new LineSymbolizer();
        }
    }

    public class PolygonLayer : FeatureLayer
    {
        public PolygonLayer(IFeatureSet featureSet) : base(featureSet)
        {
            Symbolizer = new PolygonSymbolizer();
        }
    }

    public class PointFeatureTypeException : ArgumentException
    {
        public PointFeatureTypeException()
            : base("A point layer needs a feature set of points.")
        {
        }
    }

    public class PolygonFeatureTypeException : ArgumentException
    {
        public PolygonFeatureTypeException()
            : base("A polygon layer needs a feature set of polygons.")
        {
        }
    }
}
