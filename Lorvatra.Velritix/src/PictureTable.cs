/*
 * A BaseTable whose Name is picture, built on the caller's SQLite connection.
 */
using System.Data.SQLite;

namespace Lorvatra.Velritix
{

    public class PictureTable : BaseTable
    {
        public PictureTable(SQLiteConnection connection) : base(connection)
        {
            this.Name = "picture";
        }
    }
}
