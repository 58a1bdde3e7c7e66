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

        public DataColumn[] GetColumns()
        {
            var columns = new DataColumn[DataTable.Columns.Count];
            DataTable.Columns.CopyTo(columns, 0);
            return columns;
        }

        /// <summary>
        /// Counts the rows matching each filter expression; a null or empty expression counts all
        /// rows. A positive maxSampleSize caps each count.
        /// </summary>
        public int[] GetCounts(string[] expressions, ICancelProgressHandler progressHandler, int maxSampleSize)
        {
            var counts = new int[expressions.Length];
            for (int i = 0; i < expressions.Length; i++)
            {
                if (progressHandler != null && progressHandler.Cancel) break;
                int count = string.IsNullOrEmpty(expressions[i]) ? DataTable.Rows.Count : DataTable.Select(expressions[i]).Length;
                counts[i] = maxSampleSize > 0 && count > maxSampleSize ? maxSampleSize : count;
            }
            return counts;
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
