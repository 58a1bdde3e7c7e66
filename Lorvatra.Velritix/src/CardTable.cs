/*
 * A BaseTable whose Name is card, built on the caller's SQLite connection.
 */
using System.Data.SQLite;

namespace Lorvatra.Velritix
{

    public class CardTable : BaseTable
    {
        public CardTable(SQLiteConnection connection) : base(connection)
        {
            this.Name = "card";
        }
    }
}
