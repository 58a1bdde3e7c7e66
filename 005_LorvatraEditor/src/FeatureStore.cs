using System.Data;
using DotSpatial.Data;
using Lorvatra.Velritix.DotSpatialHelper;

namespace Lorvatra.Editor
{
    /// <summary>
    /// 要素在数据包中的位置
    /// </summary>
    public static class FeatureStore
    {
        /// <summary>
        /// The feature's position in the package's current store order, found by the sp_id of its
        /// row; -1 when no stored row has it (a feature not saved yet).
        /// </summary>
        public static int IndexOf(IVectorVelritix velritix, IFeature feature)
        {
            if (feature.DataRow == null || !feature.DataRow.Table.Columns.Contains("sp_id"))
            {
                return -1;
            }
            object spId = feature.DataRow["sp_id"];
            return velritix.GetFeatures(new DataTable(), null, null).FindIndex(f => Equals(f.DataRow["sp_id"], spId));
        }
    }
}
