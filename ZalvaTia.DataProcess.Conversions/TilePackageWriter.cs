/*
 * Renders a map extent into square PNG tiles level by level and stores them, with a metadata table
 * describing the grid, in a password-protected SQLite file. A caller sets the public fields and
 * DrawTile, then calls Write. Write derives the top-left grid origin, creates the tables, writes
 * the metadata, then walks levels, columns and rows. For each tile, RenderTile has DrawTile paint
 * a fresh bitmap, and Execute inserts the PNG bytes; each level's inserts share one transaction.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using DotSpatial.Data;
using Lorvatra.Safety;

namespace ZalvaTia.DataProcess.Conversions
{
    /// <summary>
    /// Writes a tile package the way 009 reads it: an SQLite file encrypted with the file's
    /// password, metadata(name, value) and tiles(zoom_level, tile_column, tile_row, tile_data).
    /// Rows count downward from the origin at the top left; each level halves the resolution of
    /// the one before it, starting from the resolution given for the start level.
    /// </summary>
    internal class TilePackageWriter
    {
        public string Name;
        public string BaseKey;
        /// <summary>
        /// Pixels per tile side; a tile spans Resolution times this many map units at the start
        /// level.
        /// </summary>
        public int TileSize;
        /// <summary>
        /// MinLevel and MaxLevel are inclusive; when MaxLevel is below MinLevel no tile is written
        /// and the lods list is empty.
        /// </summary>
        public int MinLevel;
        public int MaxLevel;
        /// <summary>Map units per pixel at the start level.</summary>
        public double Resolution;
        /// <summary>
        /// Pixels, at the start-level resolution, that the grid origin lies left of XMin (OffsetX)
        /// and above YMax (OffsetY).
        /// </summary>
        public int OffsetX;
        public int OffsetY;
        public bool BLCoordinate;
        public double XMin, YMin, XMax, YMax;
        public string Wkt;

        /// <summary>
        /// Draws one tile: the graphics, the world X of its left edge, the world Y of its top edge
        /// and the map units per pixel.
        /// </summary>
        public Action<Graphics, double, double, double> DrawTile;

        /// <summary>The .prj text beside a source file, or an empty text.</summary>
        public static string ReadProjection(string sourceFile)
        {
            // For "d/roads.shp" this looks for "d/roads.prj"; Trim drops a trailing line break.
            string prj = Path.ChangeExtension(sourceFile, ".prj");
            return File.Exists(prj) ? File.ReadAllText(prj).Trim() : string.Empty;
        }

        /// <summary>Loads SQLite's native library (reading its version).</summary>
        public static void LoadSqlite()
        {
            string version = SQLiteConnection.SQLiteVersion;
        }

        public void Write(string fileName, IProgressHandler progressHandler)
        {
            // Example: XMin 1000, YMax 2000, OffsetX 2, OffsetY 4 and Resolution 0.5 give originX
            // 999 and originY 2002.
            double originX = XMin - OffsetX * Resolution;
            double originY = YMax + OffsetY * Resolution;
            string directory = Path.GetDirectoryName(Path.GetFullPath(fileName));
            Directory.CreateDirectory(directory);
            // An old file is removed so the CREATE TABLE statements run against an empty database.
            if (File.Exists(fileName)) File.Delete(fileName);

            using (var connection = new SQLiteConnection(string.Format("Data Source = {0}", fileName)))
            {
                // The password, which GetPassWords gets from the file name, is set before Open so
                // the new file is created with it.
                connection.SetPassword(VelritixManagement.GetPassWords(fileName));
                connection.Open();
                Execute(connection, "CREATE TABLE metadata (name TEXT, value TEXT)");
                Execute(connection, "CREATE TABLE tiles (zoom_level INTEGER, tile_column INTEGER, tile_row INTEGER, tile_data BLOB)");
                // With this index a second insert for the same level, column and row fails.
                Execute(connection, "CREATE UNIQUE INDEX tile_index ON tiles (zoom_level, tile_column, tile_row)");

                var lods = new List<string>();
                for (int level = MinLevel; level <= MaxLevel; level++)
                {
                    // Each level halves the one before: Resolution 2 with MinLevel 10 gives 2 at
                    // level 10 and 0.5 at level 12.
                    double resolution = Resolution / Math.Pow(2, level - MinLevel);
                    // Each entry is [level, resolution, scale], the scale being resolution * 96 /
                    // 0.0254, so 0.5 gives about 1889.76; the same factor is used when the units
                    // are degrees.
                    lods.Add(string.Format("[{0},{1},{2}]", level, Format(resolution), Format(resolution * 96 / 0.0254)));
                }
                var metadata = new Dictionary<string, string>
                {
                    { "name", Name }, { "projectname", BaseKey }, { "type", "image" }, { "format", "png" },
                    { "xmin", Format(XMin) }, { "ymin", Format(YMin) }, { "xmax", Format(XMax) }, { "ymax", Format(YMax) },
                    { "originx", Format(originX) }, { "originy", Format(originY) },
                    { "minlevel", MinLevel.ToString() }, { "maxlevel", MaxLevel.ToString() },
                    { "lods", "[" + string.Join(",", lods) + "]" }, { "tilesize", TileSize.ToString() },
                    { "wkt", Wkt ?? string.Empty }, { "units", BLCoordinate ? "degree" : "meters" },
                };
                foreach (var pair in metadata)
                {
                    Execute(connection, "INSERT INTO metadata (name, value) VALUES (@p0, @p1)", pair.Key, pair.Value);
                }

                for (int level = MinLevel; level <= MaxLevel; level++)
                {
                    double resolution = Resolution / Math.Pow(2, level - MinLevel);
                    double tileWidth = resolution * TileSize;
                    // Example: XMax − originX of 1000, resolution 0.5 and TileSize 256 give
                    // tileWidth 128 and colEnd 7, so columns 0 to 7 reach 1024; an exact 1024
                    // would give colEnd 8 and a column starting at the edge. Rows below count down
                    // from originY to YMin the same way.
                    int colEnd = (int)Math.Floor((XMax - originX) / tileWidth);
                    int rowEnd = (int)Math.Floor((originY - YMin) / tileWidth);
                    if (progressHandler != null)
                        progressHandler.Progress(Name, (level - MinLevel) * 100 / (MaxLevel - MinLevel + 1), string.Format("切片 {0} 级", level));
                    // If a tile throws, disposing the uncommitted transaction rolls back this
                    // level; earlier levels stay committed.
                    using (var transaction = connection.BeginTransaction())
                    {
                        for (int col = 0; col <= colEnd; col++)
                        {
                            for (int row = 0; row <= rowEnd; row++)
                            {
                                byte[] data = RenderTile(originX + col * tileWidth, originY - row * tileWidth, resolution);
                                Execute(connection, "INSERT INTO tiles VALUES (@p0, @p1, @p2, @p3)", level, col, row, data);
                            }
                        }
                        transaction.Commit();
                    }
                }
                connection.Close();
            }
            if (progressHandler != null) progressHandler.Progress(Name, 100, string.Empty);
        }

        /// <summary>
        /// The new bitmap starts fully transparent, so with no DrawTile, or where it paints
        /// nothing, the stored PNG is transparent.
        /// </summary>
        private byte[] RenderTile(double left, double top, double resolution)
        {
            using (var bitmap = new Bitmap(TileSize, TileSize, PixelFormat.Format32bppArgb))
            {
                using (Graphics graphics = Graphics.FromImage(bitmap))
                {
                    if (DrawTile != null) DrawTile(graphics, left, top, resolution);
                }
                using (var stream = new MemoryStream())
                {
                    bitmap.Save(stream, ImageFormat.Png);
                    return stream.ToArray();
                }
            }
        }

        private static string Format(double value)
        {
            return value.ToString("R", CultureInfo.InvariantCulture);
        }

        private static void Execute(SQLiteConnection connection, string sql, params object[] values)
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
