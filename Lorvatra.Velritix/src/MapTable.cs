/*
 * A BaseTable whose Name is map, built on the caller's SQLite connection.
 */
using System.Data.SQLite;

namespace Lorvatra.Velritix
{
    public class MapTable : BaseTable
    {
        public MapTable(SQLiteConnection connection)
            : base(connection)
        {
            this.Name = "map";
        }
    }
}
