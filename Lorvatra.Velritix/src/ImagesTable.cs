/*
 * A BaseTable whose Name is images, built on the caller's SQLite connection.
 */
using System.Data.SQLite;

namespace Lorvatra.Velritix
{

    public class ImagesTable : BaseTable
    {

        public ImagesTable(SQLiteConnection connection)
            : base(connection)
        {
            this.Name = "images";
        }
    }
}
