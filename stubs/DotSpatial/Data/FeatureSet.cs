// Stand-in for DotSpatial.Data.FeatureSet (DotSpatial is not served): features with an attribute
// table; its extent is the union of the features' envelopes.
using System.Data;

namespace DotSpatial.Data
{
    public class FeatureSet : DataSet, IFeatureSet
    {
        private readonly FeatureList _features;

        public FeatureSet()
        {
            DataTable = new DataTable();
            _features = new FeatureList(this);
        }

        public FeatureSet(FeatureType featureType)
            : this()
        {
            FeatureType = featureType;
        }

        public IFeatureList Features
        {
            get { return _features; }
        }

        public FeatureType FeatureType { get; set; }

        public DataTable DataTable { get; set; }

        public IFeature AddFeature(IGeometry geometry)
        {
            var feature = new Feature(geometry);
            Features.Add(feature);
            return feature;
        }

        public int NumRows()
        {
            return Features.Count;
        }

        public override Extent Extent
        {
            get
            {
                if (base.Extent == null) UpdateExtent();
                return base.Extent;
            }
            set { base.Extent = value; }
        }

        public virtual void UpdateExtent()
        {
            var extent = new Extent();
            foreach (var feature in Features)
            {
                if (feature.Geometry != null) extent.ExpandToInclude(feature.Geometry.EnvelopeInternal.ToExtent());
            }
            base.Extent = extent;
        }
    }
}
