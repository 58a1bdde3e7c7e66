// Stand-in for DotSpatial.Symbology.FeatureLayer, the point and polygon layer interfaces and the
// feature-type exceptions (DotSpatial is not served): a layer over a feature set with its scheme
// symbolizers and selection. Nothing is drawn.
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

    public abstract partial class FeatureLayer : Layer, IFeatureLayer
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
