/*
 * Reads map tiles from a tiles table keyed by zoom level, column and row. Tile fetches one tile's
 * image data, TileCollection fetches every tile in an inclusive rectangle of columns and rows at
 * one level, and TilesViewTable gives that table's name to the shared table base. Both readers run
 * their query on the connection passed in, so the caller must have opened it first.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;


namespace Lorvatra.Velritix
{
    public class TilesViewTable:BaseTable
    {
        public TilesViewTable(SQLiteConnection connection) : base(connection)
        {
            Name = "tiles";
        }
    }

    public class Tile
    {
        public int level;
        public int col;
        public int row;
        public byte[] buffer;
        public Tile()
        { }

        /// <summary>
        /// The requested coordinates are stored even when no row matches; buffer then stays null,
        /// just as it does for a row whose tile_data is NULL.
        /// </summary>
        public Tile(SQLiteConnection connection, int level,int col,int row)
        {
            this.level = level;
            this.col = col;
            this.row = row;
            using (SQLiteCommand command = new SQLiteCommand(connection))
            {
                command.CommandText = "SELECT * FROM tiles WHERE zoom_level = @level AND tile_column = @col AND tile_row = @row";
                command.Parameters.AddWithValue("level", level);
                command.Parameters.AddWithValue("col", col);
                command.Parameters.AddWithValue("row", row);
                using (SQLiteDataReader reader = command.ExecuteReader())
                {
                    if (reader.Read())
                    {
                        buffer = reader["tile_data"] != DBNull.Value ? (byte[])reader["tile_data"] : null;
                    }
                    reader.Close();
                }
            }
        }

    }

    public class TileCollection : List<Tile>
    {
        public TileCollection(SQLiteConnection connection, int level, int colStart, int rowStart, int colEnd, int rowEnd)
        {
            using (SQLiteCommand command = new SQLiteCommand(connection))
            {
                // Both ranges are inclusive: columns 2-3 with rows 5-6 return up to four tiles. An
                // empty rectangle, or a level with no tiles, gives an empty collection.
                command.CommandText = "SELECT * FROM tiles WHERE zoom_level == @level AND tile_column >= @colStart AND tile_column <= @colEnd AND tile_row >= @rowStart AND tile_row <= @rowEnd";
                command.Parameters.AddWithValue("level", level);
                command.Parameters.AddWithValue("colStart", colStart);
                command.Parameters.AddWithValue("colEnd", colEnd);
                command.Parameters.AddWithValue("rowStart", rowStart);
                command.Parameters.AddWithValue("rowEnd", rowEnd);

                using (SQLiteDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // Each tile takes its coordinates from the row itself. Rows come back in
                        // whatever order SQLite returns them, because the query has no ORDER BY.
                        Tile tile = new Tile
                        {
                            level = Convert.ToInt32(reader["zoom_level"]),
                            col = Convert.ToInt32(reader["tile_column"]),
                            row = Convert.ToInt32(reader["tile_row"]),
                            buffer =  reader["tile_data"] !=DBNull.Value? (byte[])reader["tile_data"]:null
                        };
                        this.Add(tile);
                    }
                    reader.Close();
                }
            }
        }
    }

}
