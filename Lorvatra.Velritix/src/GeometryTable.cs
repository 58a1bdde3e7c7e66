using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using System.Text;

namespace Lorvatra.Velritix
{
    /// <summary>
    /// A BaseTable bound to the geometry table that also implements IGeometryTable and overrides
    /// edit and delete so rows are addressed by their sp_id value.
    /// </summary>
    public class GeometryTable : BaseTable, IGeometryTable
    {

        public GeometryTable(SQLiteConnection connection)
            : base(connection)
        {
            this.Name = "geometry";
        }

        public override void Edit(int index, Dictionary<string, object> values)
        {
            using (SQLiteCommand command = this.Connection.CreateCommand())
            {
                StringBuilder builder = new StringBuilder();
                builder.Append(string.Format("UPDATE {0} SET ", this.Name));
                for (int i = 0; i < values.Count; i++)
                {
                    KeyValuePair<string, object> item = values.ElementAt(i);
                    if (i == 0)
                    {
                        //打个空格比较安全
                        builder.Append(string.Format(" {0} = @{0} ", item.Key));
                        command.Parameters.AddWithValue(item.Key, item.Value);
                    }
                    else
                    {
                        //打个空格比较安全
                        builder.Append(string.Format(" ,{0} = @{0} ", item.Key));
                        command.Parameters.AddWithValue(item.Key, item.Value);
                    }
                }
                builder.Append(string.Format("WHERE sp_id={0}", index));
                command.CommandText = builder.ToString();
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// index is compared with sp_id, so it is the record's id and not its position in the
        /// table.
        /// </summary>
        public override void RemoveAt(int index)
        {
            using (SQLiteCommand command = this.Connection.CreateCommand())
            {
                command.CommandText = string.Format("DELETE FROM {0} WHERE sp_id = {1}", this.Name, index);
                command.ExecuteNonQuery();
            }
        }
    }
}
