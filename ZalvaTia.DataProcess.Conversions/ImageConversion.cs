using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.IO;
using DotSpatial.Data;

namespace ZalvaTia.DataProcess.Conversions
{
    /// <summary>
    /// Cuts a georeferenced raster (read with System.Drawing, placed by its world file) into a
    /// tile package.
    /// </summary>
    public class ImageConversion
    {
        /// <summary>
        /// 栅格切片. The levels come as max, leaveout, min (TileCreator's order); leaveout pixels
        /// are cut off each edge of the raster (its white border); offsetX/offsetY move the tile
        /// grid's origin by that many start-level pixels left and up; dpt is the map units of one
        /// pixel at the start level.
        /// </summary>
        public static void WriteTilesToVelritix(string fileName, string velritixPath, string baseKey, string name, int tileSize,
            int maxLevel, int leaveout, int minLevel, int offsetX, int offsetY, bool blCoordinate, double dpt, IProgressHandler progressHandler)
        {
            using (var image = new Bitmap(fileName))
            {
                // World file: pixel width, rotation, rotation, pixel height (negative), then the
                // centre of the top-left pixel. Without one the raster lies in pixel units.
                double[] world = ReadWorldFile(fileName) ?? new double[] { 1, 0, 0, -1, 0.5, image.Height - 0.5 };
                double pixelWidth = world[0], pixelHeight = world[3];
                double left = world[4] - pixelWidth / 2, top = world[5] - pixelHeight / 2;
                var source = new RectangleF(leaveout, leaveout, image.Width - 2 * leaveout, image.Height - 2 * leaveout);

                var writer = new TilePackageWriter
                {
                    Name = name, BaseKey = baseKey, TileSize = tileSize, MinLevel = minLevel, MaxLevel = maxLevel, Resolution = dpt,
                    OffsetX = offsetX, OffsetY = offsetY, BLCoordinate = blCoordinate, Wkt = TilePackageWriter.ReadProjection(fileName),
                    XMin = left + source.Left * pixelWidth, XMax = left + source.Right * pixelWidth,
                    YMax = top + source.Top * pixelHeight, YMin = top + source.Bottom * pixelHeight,
                };
                writer.DrawTile = (graphics, tileLeft, tileTop, resolution) =>
                {
                    // The part of the raster inside the tile, in source pixels, drawn onto the
                    // matching part of the tile.
                    double x0 = Math.Max((tileLeft - left) / pixelWidth, source.Left);
                    double y0 = Math.Max((top - tileTop) / -pixelHeight, source.Top);
                    double x1 = Math.Min((tileLeft + tileSize * resolution - left) / pixelWidth, source.Right);
                    double y1 = Math.Min((top - (tileTop - tileSize * resolution)) / -pixelHeight, source.Bottom);
                    if (x1 <= x0 || y1 <= y0) return;
                    var target = new RectangleF(
                        (float)((left + x0 * pixelWidth - tileLeft) / resolution), (float)((tileTop - (top + y0 * pixelHeight)) / resolution),
                        (float)((x1 - x0) * pixelWidth / resolution), (float)((y1 - y0) * -pixelHeight / resolution));
                    graphics.InterpolationMode = InterpolationMode.Bilinear;
                    graphics.PixelOffsetMode = PixelOffsetMode.Half;
                    graphics.DrawImage(image, target, new RectangleF((float)x0, (float)y0, (float)(x1 - x0), (float)(y1 - y0)), GraphicsUnit.Pixel);
                };
                writer.Write(velritixPath, progressHandler);
            }
        }

        /// <summary>
        /// The six numbers of the world file beside a raster (.jgw, .tfw, .jpgw, .tifw or .wld).
        /// </summary>
        private static double[] ReadWorldFile(string fileName)
        {
            string extension = Path.GetExtension(fileName);
            string[] candidates =
            {
                Path.ChangeExtension(fileName, "." + extension[1] + extension[extension.Length - 1] + "w"),
                fileName + "w",
                Path.ChangeExtension(fileName, ".wld")
            };
            foreach (var candidate in candidates)
            {
                if (!File.Exists(candidate)) continue;
                string[] lines = File.ReadAllLines(candidate);
                var values = new double[6];
                for (int i = 0; i < 6; i++) values[i] = double.Parse(lines[i].Trim(), CultureInfo.InvariantCulture);
                return values;
            }
            return null;
        }
    }
}
