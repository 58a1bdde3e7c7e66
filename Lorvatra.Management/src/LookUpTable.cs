/*
 * Adds and lists rows of the LookUp table in a map's config database; each row holds a layer name,
 * a field name and a key. Both methods open the connection shared with the other tables, work
 * through the BaseTable helpers and close the connection again.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;

namespace Lorvatra.Management
{
    public class LookUpTable : BaseTable
    {

        public LookUpTable(SQLiteConnection conn)
            : base(conn)
        {
            base.Name = "LookUp";
        }
        /// <summary>
        /// 添加查找记录；
        /// </summary>
        public void AddLookUpRecord(LookUpRecord lookUpRecord)
        {
            this.Connection.Open();
            // The new row comes from a table shaped by GetColumns, so the column names used below
            // resolve.
            DataColumn[] columns = this.GetColumns();
            DataTable table = new DataTable();
            table.Columns.AddRange(columns);
            DataRow row = table.NewRow();
            row["layerName"] = lookUpRecord.LayerName;
            row["fieldName"] = lookUpRecord.FieldName;
            row["key"] = lookUpRecord.Key;
            // A duplicate layer, field and key triple is rejected by the unique index. A null
            // layer or field name breaks NOT NULL; the connection is closed either way.
            try
            {
                this.AddRow(row);
            }
            finally
            {
                this.Connection.Close();
            }
        }
        /// <summary>
        /// 获取查找记录集合
        /// </summary>
        public List<LookUpRecord> GetLookUpRecords()
        {
            this.Connection.Open();
            List<LookUpRecord> records = new List<LookUpRecord>();
            // Rows come back in table order. A NULL key is read as an empty string, because
            // DBNull.ToString() returns an empty string.
            DataTable table = this.GetDatas(null);
            foreach (DataRow row in table.Rows)
            {
                LookUpRecord record = new LookUpRecord()
                {
                    LayerName = row["layerName"].ToString(),
                    FieldName = row["fieldName"].ToString(),
                    Key = row["key"].ToString()
                };
                records.Add(record);
            }
            this.Connection.Close();
            return records;
        }
    }
}
