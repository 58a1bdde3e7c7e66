using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using DotSpatial.Data;
using OSGeo.GDAL;

namespace ZalvaTia.DataProcess.Conversions
{
    /// <summary>
    /// Cuts a georeferenced raster (read through GDAL: GeoTIFF, ERDAS .img, JPEG with its world
    /// file, ...) into a tile package.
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
            // GDAL's library brings the system SQLite: with GDAL loaded first, opening the
            // package with SQLite3MC crashes (seen under Mono). So SQLite is loaded before the
            // method that uses GDAL is compiled (compiling it loads GDAL).
            TilePackageWriter.LoadSqlite();
            WriteRaster(fileName, velritixPath, baseKey, name, tileSize, maxLevel, leaveout, minLevel, offsetX, offsetY, blCoordinate, dpt, progressHandler);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void WriteRaster(string fileName, string velritixPath, string baseKey, string name, int tileSize,
            int maxLevel, int leaveout, int minLevel, int offsetX, int offsetY, bool blCoordinate, double dpt, IProgressHandler progressHandler)
        {
            Gdal.AllRegister();
            using (Dataset dataset = Gdal.Open(fileName, Access.GA_ReadOnly))
            {
                // Top-left corner and pixel size (height negative). A raster without
                // georeferencing gets GDAL's pixel grid, Y downward: it is laid upright, in pixel
                // units from its bottom-left corner.
                var transform = new double[6];
                dataset.GetGeoTransform(transform);
                double left = transform[0], top = transform[3], pixelWidth = transform[1], pixelHeight = transform[5];
                if (pixelHeight > 0) { top += dataset.RasterYSize * pixelHeight; pixelHeight = -pixelHeight; }
                string wkt = dataset.GetProjectionRef();
                var source = new RectangleF(leaveout, leaveout, dataset.RasterXSize - 2 * leaveout, dataset.RasterYSize - 2 * leaveout);

                var writer = new TilePackageWriter
                {
                    Name = name, BaseKey = baseKey, TileSize = tileSize, MinLevel = minLevel, MaxLevel = maxLevel, Resolution = dpt,
                    OffsetX = offsetX, OffsetY = offsetY, BLCoordinate = blCoordinate,
                    Wkt = string.IsNullOrEmpty(wkt) ? TilePackageWriter.ReadProjection(fileName) : wkt,
                    XMin = left + source.Left * pixelWidth, XMax = left + source.Right * pixelWidth,
                    YMax = top + source.Top * pixelHeight, YMin = top + source.Bottom * pixelHeight,
                };
                writer.DrawTile = (graphics, tileLeft, tileTop, resolution) =>
                {
                    // The whole source pixels inside the tile, read at about the tile's
                    // resolution and drawn onto the matching part of the tile.
                    int x0 = (int)Math.Max(Math.Floor((tileLeft - left) / pixelWidth), source.Left);
                    int x1 = (int)Math.Min(Math.Ceiling((tileLeft + tileSize * resolution - left) / pixelWidth), source.Right);
                    int y0 = (int)Math.Max(Math.Floor((tileTop - top) / pixelHeight), source.Top);
                    int y1 = (int)Math.Min(Math.Ceiling((tileTop - tileSize * resolution - top) / pixelHeight), source.Bottom);
                    if (x1 <= x0 || y1 <= y0) return;
                    // One source pixel more on each side where the raster goes on, drawn outside the
                    // tile: the scaling fades a window's edge pixels, so the tile's edge stays opaque.
                    x0 = (int)Math.Max(x0 - 1, source.Left); x1 = (int)Math.Min(x1 + 1, source.Right);
                    y0 = (int)Math.Max(y0 - 1, source.Top); y1 = (int)Math.Min(y1 + 1, source.Bottom);
                    var target = new RectangleF(
                        (float)((left + x0 * pixelWidth - tileLeft) / resolution), (float)((tileTop - (top + y0 * pixelHeight)) / resolution),
                        (float)((x1 - x0) * pixelWidth / resolution), (float)((y1 - y0) * -pixelHeight / resolution));
                    int width = Math.Min(x1 - x0, (int)Math.Ceiling(target.Width)), height = Math.Min(y1 - y0, (int)Math.Ceiling(target.Height));
                    using (Bitmap window = ReadWindow(dataset, x0, y0, x1 - x0, y1 - y0, Math.Max(width, 1), Math.Max(height, 1)))
                    {
                        graphics.InterpolationMode = InterpolationMode.Bilinear;
                        graphics.PixelOffsetMode = PixelOffsetMode.Half;
                        graphics.DrawImage(window, target, new RectangleF(0, 0, window.Width, window.Height), GraphicsUnit.Pixel);
                    }
                };
                writer.Write(velritixPath, progressHandler);
            }
        }

        /// <summary>
        /// A window of the raster as 32-bit BGRA pixels: one band is grey, two are grey and alpha,
        /// three are red, green and blue, a fourth is alpha.
        /// </summary>
        private static Bitmap ReadWindow(Dataset dataset, int x, int y, int width, int height, int bufferWidth, int bufferHeight)
        {
            int bands = dataset.RasterCount;
            int[][] offsets = { new[] { 2, 1, 0 }, new[] { 2, 1, 0 }, new[] { 2 }, new[] { 1 }, new[] { 0 }, new[] { 3 } };
            int[] plan = bands == 1 ? new[] { 0 } : bands == 2 ? new[] { 0, 5 } : bands == 3 ? new[] { 2, 3, 4 } : new[] { 2, 3, 4, 5 };
            var pixels = new byte[bufferWidth * bufferHeight * 4];
            for (int i = 3; i < pixels.Length; i += 4) pixels[i] = 255;
            GCHandle pin = GCHandle.Alloc(pixels, GCHandleType.Pinned);
            try
            {
                for (int band = 0; band < plan.Length; band++)
                {
                    foreach (int offset in offsets[plan[band]])
                    {
                        dataset.GetRasterBand(band + 1).ReadRaster(x, y, width, height, pin.AddrOfPinnedObject() + offset,
                            bufferWidth, bufferHeight, DataType.GDT_Byte, 4, bufferWidth * 4);
                    }
                }
            }
            finally
            {
                pin.Free();
            }
            var bitmap = new Bitmap(bufferWidth, bufferHeight, PixelFormat.Format32bppArgb);
            BitmapData data = bitmap.LockBits(new Rectangle(0, 0, bufferWidth, bufferHeight), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
            for (int row = 0; row < bufferHeight; row++)
                Marshal.Copy(pixels, row * bufferWidth * 4, data.Scan0 + row * data.Stride, bufferWidth * 4);
            bitmap.UnlockBits(data);
            return bitmap;
        }
    }
}
