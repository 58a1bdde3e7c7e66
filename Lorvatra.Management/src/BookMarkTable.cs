/*
 * Stores map bookmarks in the Bookmark table of a map's config database. Each row holds a
 * bookmark's name, its group, four extent values and two JSON texts for SelectedFeatures and
 * LayersVisibility. Every method opens the connection handed in by MapConfigDatabase, does its
 * work and closes it again, so the connection must be closed before each call. Rows are located by
 * the pair of group name and name, which UpdateBookmarkRecord and Remove use to find their row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Text;
using System.Web.Script.Serialization;
namespace Lorvatra.Management
{
    public class BookMarkTable : BaseTable
    {
        /// <summary>
        /// Turns the two dictionaries into JSON text for storage, and parses that text back when
        /// reading.
        /// </summary>
        private JavaScriptSerializer _js;
        public BookMarkTable(SQLiteConnection conn)
            : base(conn)
        {
            base.Name = "Bookmark";
            _js = new JavaScriptSerializer();
        }
        public void AddBookmarkRecord(BookmarkRecord bookMarkRecord)
        {
            this.Connection.Open();
            // A detached DataTable shaped by GetColumns supplies the new row, and the column names
            // assigned below must match it.
            DataColumn[] columns = this.GetColumns();
            DataTable table = new DataTable();
            table.Columns.AddRange(columns);
            DataRow row = table.NewRow();
            row["name"] = bookMarkRecord.Name;
            row["groupName"] = bookMarkRecord.GroupName;
            row["minX"] = bookMarkRecord.MinX;
            row["minY"] = bookMarkRecord.MinY;
            row["maxX"] = bookMarkRecord.MaxX;
            row["maxY"] = bookMarkRecord.MaxY;
            // Example: SelectedFeatures {"roads": [3, 7]} is stored as the text {"roads":[3,7]}.
            row["selectedFeatures"] = _js.Serialize(bookMarkRecord.SelectedFeatures);
            row["layersVisibility"] = _js.Serialize(bookMarkRecord.LayersVisibility);
            // The unique index on (name, groupName) makes a second bookmark with the same pair
            // fail; the connection is closed either way.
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
        /// 更新书签记录；
        /// </summary>
        /// <param name="bookMarkRecord"></param>
        public void UpdateBookmarkRecord(BookmarkRecord bookMarkRecord)
        {
            this.Connection.Open();
            using (SQLiteCommand command = this.Connection.CreateCommand())
            {
                StringBuilder builder = new StringBuilder();
                // Name and group name are not in the SET list because they identify the row.
                // Renaming a bookmark therefore takes a Remove followed by AddBookmarkRecord.
                builder.Append(string.Format("UPDATE {0} SET ", this.Name));
                builder.Append(" minX = @minX ,");
                builder.Append(" minY = @minY ,");
                builder.Append(" maxX = @maxX ,");
                builder.Append(" maxY = @maxY ,");
                builder.Append(" selectedFeatures = @selectedFeatures ,");
                builder.Append(" layersVisibility = @layersVisibility ");
                builder.Append(" WHERE groupName = @groupName AND name = @name");
                command.CommandText = builder.ToString();
                command.Parameters.AddWithValue("@minX", bookMarkRecord.MinX);
                command.Parameters.AddWithValue("@minY", bookMarkRecord.MinY);
                command.Parameters.AddWithValue("@maxX", bookMarkRecord.MaxX);
                command.Parameters.AddWithValue("@maxY", bookMarkRecord.MaxY);
                command.Parameters.AddWithValue("@selectedFeatures", _js.Serialize(bookMarkRecord.SelectedFeatures));
                command.Parameters.AddWithValue("@layersVisibility", _js.Serialize(bookMarkRecord.LayersVisibility));
                // A null name or group is sent as an empty string. When no row has that pair, the
                // update changes nothing and raises no error.
                command.Parameters.AddWithValue("@groupName", bookMarkRecord.GroupName ?? string.Empty);
                command.Parameters.AddWithValue("@name", bookMarkRecord.Name ?? string.Empty);
                command.ExecuteNonQuery();
            }
            this.Connection.Close();
        }
        /// <summary>
        /// 获取书签记录集合
        /// </summary>
        public List<BookmarkRecord> GetBookmarkRecords()
        {
            this.Connection.Open();
            List<BookmarkRecord> records = new List<BookmarkRecord>();
            DataTable table = this.GetDatas(null);
            foreach (DataRow row in table.Rows)
            {
                BookmarkRecord record = new BookmarkRecord()
                {
                    Name = row["name"].ToString(),
                    GroupName = row["groupName"].ToString(),
                    MinX = Convert.ToDouble(row["minX"]),
                    MinY = Convert.ToDouble(row["minY"]),
                    MaxX = Convert.ToDouble(row["maxX"]),
                    MaxY = Convert.ToDouble(row["maxY"]),
                    SelectedFeatures = _js.Deserialize<Dictionary<string, List<int>>>(row["selectedFeatures"].ToString()),
                    LayersVisibility = _js.Deserialize<Dictionary<string, bool>>(row["layersVisibility"].ToString())
                };
                records.Add(record);
            }
            this.Connection.Close();
            return records;
        }
        /// <summary>
        /// 移除书签
        /// </summary>
        /// <param name="groupName">书签组名称</param>
        /// <param name="name">书签名称</param>
        public void Remove(string groupName, string name)
        {

            this.Connection.Open();
            using (SQLiteCommand command = new SQLiteCommand(this.Connection))
            {
                // Deleting a pair that does not exist affects no rows and is not an error.
                command.CommandText = string.Format("DELETE FROM {0} WHERE groupName = @groupName AND name = @name", this.Name);
                command.Parameters.AddWithValue("@groupName", groupName ?? string.Empty);
                command.Parameters.AddWithValue("@name", name ?? string.Empty);
                command.ExecuteNonQuery();
            }
            this.Connection.Close();
        }

    }
}
