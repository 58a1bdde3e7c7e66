/*
 * Reads a whole table, or chosen columns of it, from a .sore SQLite result file into a DataTable.
 * Each call opens the connection inherited from BaseDatabase, builds a SELECT statement and fills
 * a DataSet through a data adapter. It then takes the first table of that set and closes the
 * connection in a finally block, so the next call can open it again.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;

namespace Lorvatra.Management
{
    public class AnalysisResultDatabase : BaseDatabase
    {
        public const string Extension = ".sore";

        public AnalysisResultDatabase(string fileName)
            : base(fileName)
        {

        }
        /// <summary>
        /// Returns null when the file does not exist. A SQLite error reaches the caller after the
        /// connection has been closed.
        /// </summary>
        public DataTable GetTable(string tableName, IEnumerable<string> fields=null)
        {
            DataTable dt = null;
            if (System.IO.File.Exists(this.FileName))
            {
                try
                {
                    // The connection is opened only for this read and closed once the fill is
                    // done or has failed.
                    this.Connection.Open();
                    using (SQLiteCommand command = this.Connection.CreateCommand())
                    {

                        // With no field list, every column is selected.
                        if (fields == null)
                        {
                            command.CommandText = string.Format("SELECT * FROM {0}", tableName);
                        }
                        else 
                        {
                            System.Text.StringBuilder builder = new System.Text.StringBuilder();
                            // Joins the names with commas: fields a, b, c over table t yield
                            // "SELECT a,b,c FROM t". Names are inserted as given, so each must
                            // already be a valid column name or expression.
                            for (int i = 0; i < fields.Count(); i++)
                            {
                                string item=fields.ElementAt(i);
                                if (i == 0)
                                {
                                    builder.Append(item);
                                }
                                else 
                                {
                                    builder.Append(string.Format(",{0}",item));
                                }
                            }
                            command.CommandText = string.Format("SELECT {0} FROM {1}",builder.ToString(), tableName);
                        }
                        using (SQLiteDataAdapter adapter = new SQLiteDataAdapter(command))
                        {
                            using (DataSet set = new DataSet())
                            {
                                adapter.Fill(set);
                                // The single SELECT fills one table, which is read from index 0.
                                dt = set.Tables[0];
                            }
                        }
                    }
                }
                catch (SQLiteException e)
                {
                    throw e;
                }
                finally
                {
                    this.Connection.Close();
                }
            }
            return dt;
        }

    }
}
