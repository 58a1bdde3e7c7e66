using System.Collections.Generic;
using System.Data.SQLite;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Lorvatra.Safety;
using Xunit;

// The parts share process-wide state (SQLite's function bindings, the current directory, native
// libraries), so the test classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Lorvatra.Tests
{
    /// <summary>
    /// Writes a .velritix package from scratch: an SQLite file encrypted with the file's password,
    /// a metadata(name, value) table and a tiles table.
    /// </summary>
    public static class TestPackage
    {
        public static string NewFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "lorvatra-tests", Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            return dir;
        }

        public static string Create(string file, Dictionary<string, string> metadata, params (int level, int col, int row, byte[] data)[] tiles)
        {
            using (var connection = new SQLiteConnection(string.Format("Data Source = {0}", file)))
            {
                connection.SetPassword(VelritixManagement.GetPassWords(file));
                connection.Open();
                Execute(connection, "CREATE TABLE metadata (name TEXT, value TEXT)");
                Execute(connection, "CREATE TABLE tiles (zoom_level INTEGER, tile_column INTEGER, tile_row INTEGER, tile_data BLOB)");
                foreach (var pair in metadata)
                {
                    Execute(connection, "INSERT INTO metadata (name, value) VALUES (@p0, @p1)", pair.Key, pair.Value);
                }
                foreach (var tile in tiles)
                {
                    Execute(connection, "INSERT INTO tiles VALUES (@p0, @p1, @p2, @p3)", tile.level, tile.col, tile.row, tile.data);
                }
            }
            return file;
        }

        /// <summary>A 256 by 256 tile of one colour, as PNG bytes.</summary>
        public static byte[] Png(Color color)
        {
            using (var bitmap = new Bitmap(256, 256))
            using (var graphics = Graphics.FromImage(bitmap))
            using (var stream = new MemoryStream())
            {
                graphics.Clear(color);
                bitmap.Save(stream, ImageFormat.Png);
                return stream.ToArray();
            }
        }

        public static void Execute(SQLiteConnection connection, string sql, params object[] values)
        {
            using (var command = new SQLiteCommand(sql, connection))
            {
                for (int i = 0; i < values.Length; i++)
                {
                    command.Parameters.AddWithValue("p" + i, values[i]);
                }
                command.ExecuteNonQuery();
            }
        }
    }
}
