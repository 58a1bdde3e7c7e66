using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using System.Text;
using System.Web.Script.Serialization;

namespace Lorvatra
{
    /// <summary>
    /// 抽象表基类
    /// </summary>
    public abstract class BaseTable : NotifyClass, IBaseTable
    {
        /// <summary>
        /// Supplied by the owner; this class never opens or closes it, so it must already be open
        /// when any query method runs.
        /// </summary>
        SQLiteConnection _conn;
        /// <summary>
        /// 数据库连接
        /// </summary>
        public SQLiteConnection Connection
        {
            get { return _conn; }
            set { _conn = value; OnPropertyChanged("Connection"); }
        }

        string _name;
        /// <summary>
        /// 表名
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; OnPropertyChanged("Name"); }
        }

        JavaScriptSerializer _js;
        public JavaScriptSerializer Js
        {
            get { return _js; }
            set { _js = value; OnPropertyChanged("Js"); }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="conn">连接</param>
        public BaseTable(SQLiteConnection conn)
        {
            // Name is not set here, so it must be assigned before any query runs.
            _conn = conn;
            _js = new JavaScriptSerializer();
        }

        /// <summary>
        /// 获取字段最大值
        /// </summary>
        /// <param name="columnName"></param>
        /// <returns></returns>
        public virtual int GetMax(string columnName)
        {
            // Starts at -1, which is also what an empty table returns: max over no rows is NULL,
            // whose text is empty, so the conversion is skipped. E.g. values 3, 7 and 5 give 7.
            int result = -1;
            using (SQLiteCommand cmd = Connection.CreateCommand())
            {
                cmd.CommandText = string.Format("SELECT max({1}) AS maxid FROM {0}", Name, columnName);
                using (SQLiteDataReader reader = cmd.ExecuteReader())
                {
                    if (reader.Read())
                    {
                        if (!string.IsNullOrEmpty(reader["maxid"].ToString()))
                        {
                            result = Convert.ToInt32(reader["maxid"]);
                        }
                    }
                    reader.Close();
                }
            }
            return result;
        }

        /// <summary>
        /// 获取总数
        /// </summary>
        /// <param name="filterExpression">过滤表达式</param>
        /// <returns></returns>
        public virtual int GetCount(string filterExpression)
        {
            int result = 0;
            using (SQLiteCommand cmd = Connection.CreateCommand())
            {
                // A null or empty filter counts every row; otherwise the text goes after WHERE
                // exactly as given, e.g. "Age > 30".
                if (string.IsNullOrEmpty(filterExpression))
                {
                    cmd.CommandText = string.Format("SELECT COUNT(*) FROM {0}", Name);
                }
                else
                {
                    cmd.CommandText = string.Format("SELECT COUNT(*) FROM {0} WHERE {1}", Name, filterExpression);
                }
                using (SQLiteDataReader reader = cmd.ExecuteReader())
                {
                    if (reader.Read())
                    {
                        // The value is read under the name SQLite gives the unaliased expression,
                        // COUNT(*).
                        result = Convert.ToInt32(reader["COUNT(*)"]);
                    }
                    reader.Close();
                }

            }

            return result;
        }

        /// <summary>
        /// 获取数据列
        /// </summary>
        /// <returns></returns>
        public virtual DataColumn[] GetColumns()
        {
            List<DataColumn> list = new List<DataColumn>();
            using (SQLiteCommand cmd = Connection.CreateCommand())
            {
                // table_info returns one row per declared column with its name and declared type,
                // in declaration order.
                cmd.CommandText = string.Format("PRAGMA table_info([{0}])", Name);
                using (SQLiteDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        if (!string.IsNullOrEmpty(reader["name"].ToString()))
                        {
                            string name = reader["name"].ToString();
                            string type = reader["type"].ToString();
                            Type dataType = typeof(string);
                            // The declared type is compared in lower case, and only the listed
                            // types are mapped; anything else, such as VARCHAR(20) or an empty
                            // type, stays string.
                            switch (type.ToLower())
                            {
                                case "int":
                                case "integer":
                                    dataType = typeof(int);
                                    break;

                                case "double":
                                case "real":
                                    dataType = typeof(double);
                                    break;

                                case "text":
                                    dataType = typeof(string);
                                    break;

                                case "blob":
                                    dataType = typeof(byte[]);
                                    break;
                            }
                            // FID为自增长字段，通常只作内部使用
                            if (name != "FID")
                            {
                                // Columns keep the table's declaration order, which AddRow and
                                // AddRows rely on when they take values by position.
                                DataColumn item = new DataColumn(name, dataType);
                                list.Add(item);
                            }
                        }
                    }
                    reader.Close();
                }
            }
            return list.ToArray();
        }

        /// <summary>
        /// 获取数据
        /// </summary>
        /// <param name="filterExpression">过滤条件</param>
        /// <returns></returns>
        public DataTable GetDatas(string filterExpression = null)
        {
            // Because the columns come from GetColumns, FID is left out, and each value is fetched
            // from the reader by column name, whatever order SELECT * returns.
            DataColumn[] columns = GetColumns();
            DataTable datatable = new DataTable();
            datatable.Columns.AddRange(columns);
            using (SQLiteCommand cmd = Connection.CreateCommand())
            {
                if (string.IsNullOrEmpty(filterExpression))
                {
                    cmd.CommandText = string.Format("SELECT * FROM {0}", Name);
                }
                else
                {
                    cmd.CommandText = string.Format("SELECT * FROM {0} WHERE {1}", Name, filterExpression);
                }
                using (SQLiteDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        DataRow row = datatable.NewRow();
                        for (int i = 0; i < datatable.Columns.Count; i++)
                        {
                            DataColumn item = datatable.Columns[i];
                            string name = item.ColumnName;

                            // Values are stored as read, including DBNull for NULL fields.
                            row[i] = reader[name];
                        }
                        datatable.Rows.Add(row);
                    }
                    reader.Close();
                }

            }
            return datatable;
        }

        /// <summary>
        /// 获取数据
        /// </summary>
        /// <param name="startIndex">起始位置，从0开始</param>
        /// <param name="numRows">行数</param>
        /// <returns></returns>
        public virtual DataTable GetDatas(int startIndex, int numRows)
        {
            DataColumn[] columns = GetColumns();
            DataTable dt = new DataTable();
            dt.Columns.AddRange(columns);
            using (SQLiteCommand cmd = Connection.CreateCommand())
            {
                // Paging follows rowid order: startIndex 20 and numRows 10 give LIMIT 20,10, which
                // is the 21st to 30th rows.
                cmd.CommandText = string.Format("SELECT * FROM {0} ORDER BY rowid LIMIT {1},{2}", Name, startIndex, numRows);
                using (SQLiteDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        DataRow row = dt.NewRow();
                        for (int i = 0; i < dt.Columns.Count; i++)
                        {
                            DataColumn item = dt.Columns[i];
                            string name = item.ColumnName;
                            object value = reader[name];
                            // Only string columns are post-processed; values of other types are
                            // stored as read.
                            switch (item.DataType.Name)
                            {
                                case "String":
                                    // A NULL field reads as DBNull, whose text is empty, so the
                                    // stored value becomes an empty string rather than DBNull.
                                    string s = reader[name]?.ToString();
                                    // Any failure during the cleanup leaves value as the raw
                                    // reader value.
                                    try
                                    {
                                        if (s != null)
                                        {
                                            // Cleans the UTF-8 bytes of the text: leading zero
                                            // bytes are dropped, any later zero byte becomes a
                                            // space (byte 32), and the result is padded with
                                            // spaces back to the original length. E.g. bytes
                                            // 0,0,'A',0,'B' give "A B" followed by two spaces, and
                                            // an all-zero string becomes all spaces.
                                            byte[] bs = Encoding.UTF8.GetBytes(s);
                                            byte[] rs = new byte[bs.Length];
                                            // j ends as the index of the first non-zero byte, or
                                            // stays -1 when every byte is zero or the string is
                                            // empty.
                                            int j = -1;
                                            for (int k = 0; k < bs.Length; k++)
                                            {
                                                byte b = bs[k];
                                                if (b != 0)
                                                {
                                                    j = k;
                                                    break;
                                                }
                                            }
                                            if (j == -1)
                                            {
                                                for (int k = 0; k < rs.Length; k++)
                                                {
                                                    rs[k] = 32;
                                                }
                                            }
                                            else
                                            {
                                                for (int k = 0; k < rs.Length; k++)
                                                {
                                                    if (k + j < bs.Length)
                                                    {
                                                        byte b = bs[k + j];
                                                        if (b == 0)
                                                        {
                                                            rs[k] = 32;
                                                        }
                                                        else
                                                        {
                                                            rs[k] = b;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        rs[k] = 32;
                                                    }
                                                }
                                            }
                                            s = Encoding.UTF8.GetString(rs);
                                            value = s;
                                        }
                                    }
                                    catch (Exception)
                                    {
                                    }
                                    break;
                                default:
                                    break;
                            }

                            row[i] = value;
                        }
                        dt.Rows.Add(row);
                    }
                    reader.Close();
                }
            }
            return dt;
        }

        /// <summary>
        /// 增加行数据
        /// </summary>
        /// <param name="dataRow">数据行</param>
        public virtual void AddRow(DataRow dataRow)
        {
            using (SQLiteCommand cmd = Connection.CreateCommand())
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder(string.Format("INSERT INTO {0}(", Name));
                System.Text.StringBuilder endsb = new System.Text.StringBuilder(") VALUES(");
                // Values are taken from dataRow by position, so its columns must follow the order
                // GetColumns returns, without FID; any extra trailing columns are ignored.
                List<DataColumn> cols = GetColumns().ToList();
                for (int i = 0; i < cols.Count; i++)
                {
                    Type colType = cols[i].DataType;
                    string colName = cols[i].ColumnName;

                    if (i == 0)
                    {
                        sb.Append(colName);
                        endsb.Append(string.Format("@{0}", colName));
                    }
                    else
                    {
                        sb.Append(string.Format(",{0}", colName));
                        endsb.Append(string.Format(",@{0}", colName));
                    }
                    // Each value is bound as a parameter under its column name instead of being
                    // written into the SQL text.
                    cmd.Parameters.AddWithValue(colName, dataRow[i]);
                }
                endsb.Append(")");
                sb.Append(endsb.ToString());
                // For columns Name and Age the text reads INSERT INTO T(Name,Age)
                // VALUES(@Name,@Age).
                cmd.CommandText = sb.ToString();
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// 增加数据
        /// </summary>
        /// <param name="dataRows">数据</param>
        public virtual void AddRows(IEnumerable<DataRow> dataRows)
        {
            using (SQLiteCommand cmd = Connection.CreateCommand())
            {
                // Every row goes through one command and one transaction, which is committed only
                // after all rows have executed; an exception skips Commit.
                using (SQLiteTransaction transaction = Connection.BeginTransaction())
                {

                    // REPLACE removes any existing row that conflicts on a primary or unique key
                    // before inserting the new one.
                    System.Text.StringBuilder sb = new System.Text.StringBuilder(string.Format("REPLACE INTO {0}(", Name));
                    System.Text.StringBuilder endsb = new System.Text.StringBuilder(") VALUES(");
                    List<DataColumn> cols = GetColumns().ToList();
                    for (int i = 0; i < cols.Count; i++)
                    {
                        Type colType = cols[i].DataType;
                        string colName = cols[i].ColumnName;

                        if (i == 0)
                        {
                            sb.Append(colName);
                            endsb.Append(string.Format("@{0}", colName));
                        }
                        else
                        {
                            sb.Append(string.Format(",{0}", colName));
                            endsb.Append(string.Format(",@{0}", colName));
                        }
                        // Parameters are created once, without values, and refilled for each row
                        // by position, matching the column order.
                        cmd.Parameters.Add(new SQLiteParameter(colName));
                    }
                    endsb.Append(")");
                    sb.Append(endsb.ToString());
                    cmd.CommandText = sb.ToString();

                    foreach (DataRow dataRow in dataRows)
                    {
                        for (int i = 0; i < cols.Count; i++)
                        {
                            // As in AddRow, the row's columns must line up with GetColumns by
                            // position.
                            cmd.Parameters[i].Value = dataRow[i];
                        }
                        cmd.ExecuteNonQuery();
                    }

                    transaction.Commit();

                }
            }
        }

        /// <summary>
        /// 将制定索引位置的行数据移除
        /// </summary>
        /// <param name="index">位置索引</param>
        public virtual void RemoveAt(int index)
        {
            using (SQLiteCommand cmd = Connection.CreateCommand())
            {
                // Deletes the row at zero-based position index in rowid order, the same numbering
                // the paged GetDatas uses; e.g. index 0 removes the row with the smallest rowid.
                // An index past the end deletes nothing.
                cmd.CommandText = string.Format("DELETE FROM {0} WHERE rowid IN (SELECT rowid FROM {0} ORDER BY rowid LIMIT {1},1)", Name, index);
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// 将满足表达式的行数据移除
        /// </summary>
        /// <param name="filterExpression">过滤表达式</param>
        public virtual void RemoveAt(string filterExpression)
        {
            using (SQLiteCommand cmd = Connection.CreateCommand())
            {
                // The expression goes after WHERE exactly as given, and every matching row is
                // deleted.
                cmd.CommandText = string.Format("DELETE FROM {0} WHERE {1}", Name, filterExpression);
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// 编辑指定索引位置的行数据
        /// </summary>
        /// <param name="index">位置索引</param>
        /// <param name="values">要加入的数据</param>
        public virtual void Edit(int index, DataRow values)
        {
            DataColumn[] cols = GetColumns();
            Dictionary<string, object> dics = new Dictionary<string, object>();
            // Only columns whose name also exists in the table are kept, so FID and unknown
            // columns are dropped before the update.
            for (int i = 0; i < values.Table.Columns.Count; i++)
            {
                DataColumn col = values.Table.Columns[i];
                DataColumn findCol = cols.FirstOrDefault(x => x.ColumnName == col.ColumnName);
                if (findCol != null)
                {
                    dics.Add(col.ColumnName, values[col]);
                }
            }
            Edit(index, dics);
        }

        /// <summary>
        /// 编辑指定索引位置的行数据
        /// </summary>
        /// <param name="index">位置索引</param>
        /// <param name="values">要加入的数据</param>
        public virtual void Edit(int index, Dictionary<string, object> values)
        {
            using (SQLiteCommand cmd = Connection.CreateCommand())
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();

                sb.Append(string.Format("UPDATE {0} SET ", Name));
                for (int j = 0; j < values.Count; j++)
                {
                    KeyValuePair<string, object> item = values.ElementAt(j);

                    if (j == 0)
                    {
                        sb.Append(string.Format(" {0} = @{0} ", item.Key));
                        cmd.Parameters.AddWithValue(item.Key, item.Value);
                    }
                    else
                    {
                        sb.Append(string.Format(" ,{0} = @{0} ", item.Key));
                        cmd.Parameters.AddWithValue(item.Key, item.Value);
                    }
                }

                // Targets the same positional row as RemoveAt. E.g. index 4 with values Name and
                // Age yields roughly UPDATE T SET Name = @Name, Age = @Age WHERE rowid IN (SELECT
                // rowid FROM T ORDER BY rowid LIMIT 4,1).
                sb.Append(string.Format("WHERE rowid IN (SELECT rowid FROM {0} ORDER BY rowid LIMIT {1},1)", Name, index));

                cmd.CommandText = sb.ToString();
                cmd.ExecuteNonQuery();
            }
        }
    }
}
