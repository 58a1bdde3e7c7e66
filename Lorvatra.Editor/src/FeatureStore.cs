using System;
using System.Data.SQLite;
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
            velritix.OpenConnection();
            try
            {
                using (SQLiteCommand command = velritix.Connection.CreateCommand())
                {
                    command.CommandText = "SELECT (SELECT COUNT(*) FROM geometry g WHERE g.rowid < t.rowid) FROM geometry t WHERE t.sp_id = @sp_id";
                    command.Parameters.AddWithValue("sp_id", feature.DataRow["sp_id"]);
                    object value = command.ExecuteScalar();
                    return value == null ? -1 : Convert.ToInt32(value);
                }
            }
            finally
            {
                velritix.CloseConnection();
            }
        }
    }
}
