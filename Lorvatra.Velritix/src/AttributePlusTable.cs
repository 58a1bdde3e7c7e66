/*
 * A BaseTable whose Name is attributeplus, built on the caller's SQLite connection.
 */
using System.Data.SQLite;

namespace Lorvatra.Velritix
{

    public class AttributePlusTable : BaseTable
    {
        public AttributePlusTable(SQLiteConnection connection) : base(connection)
        {
            this.Name = "attributeplus";
        }
    }
}
