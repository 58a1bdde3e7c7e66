/*
 * Reads and rewrites the Map row of a config database, which holds a solution path and a thumbnail
 * blob. GetProjectRecord turns the first row into a ProjectRecord, or returns null when the table
 * is empty. UpdateMapRecord builds a replacement row and writes it at index 0 through the base
 * Edit. Both methods open and close the shared connection themselves.
 */
using System.Collections.Generic;
using System.Data.SQLite;
using System.Data;
namespace Lorvatra.Management
{
    public class MapTable : BaseTable
    {
        public MapTable(SQLiteConnection conn)
            : base(conn)
        {
            base.Name = "Map";
        }

        /// <summary>
        /// 获取地图数据集合中的第一行，作为地图项目记录；
        /// </summary>
       public ProjectRecord GetProjectRecord()
        {
            this.Connection.Open();
            ProjectRecord record = null;
            DataTable table = this.GetDatas(null);
            
            if (table.Rows.Count > 0)
            {
                DataRow row = table.Rows[0];
                // A NULL thumbnail prints as an empty string and gives a null buffer; any stored
                // blob is cast back to a byte array.
                record = new ProjectRecord()
                {
                    ProjectPath = row["soluPath"].ToString(),
                    ThumbnailBuffer = string.IsNullOrEmpty(row["thumbnailBuffer"].ToString()) ? null : (byte[])row["thumbnailBuffer"],
                };
            }
            this.Connection.Close();
            return record;
        }
        /// <summary>
        /// 更新地图纪录；
        /// </summary>
        /// <param name="record"></param>
        public void UpdateMapRecord(ProjectRecord record)
        {
            this.Connection.Open();
            DataColumn[] columns = this.GetColumns();
            DataTable table = new DataTable();
            table.Columns.AddRange(columns);
            DataRow row = table.NewRow();
            row["soluPath"] = record.ProjectPath;
            row["thumbnailBuffer"] = record.ThumbnailBuffer;
            // Index 0 is the first row, the one that MapConfigDatabase.Create inserted.
            this.Edit(0, row);
            this.Connection.Close();
        }
    }
}
