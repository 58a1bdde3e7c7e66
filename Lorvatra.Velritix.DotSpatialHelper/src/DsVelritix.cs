/*
 * Renders tiles from a package into a GDI+ bitmap for a requested map extent, and picks the
 * package class for a file. The static constructor registers this assembly's SQLite functions
 * before any connection opens. GetBitmap works in stages: it turns the extent's width into a
 * resolution, and MetadataInfo maps that to a level and a tile column/row range. It then reads
 * those tiles over the inherited connection, pastes them into one mosaic, and crops and scales the
 * mosaic into the output. OpenVelritix reads the package type and returns the matching subclass,
 * or null.
 */
using DotSpatial.Data;
using System;
using System.Data.SQLite;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
namespace Lorvatra.Velritix.DotSpatialHelper
{
    public abstract class DsVelritix : BaseVelritix, IDsVelritix
    {
        /// <summary>
        /// Binds this assembly's SQL functions (soxi, soarea, ...) before a package connection
        /// opens: System.Data.SQLite finds [SQLiteFunction] classes by itself only in the
        /// assemblies loaded before its first connection.
        /// </summary>
        static DsVelritix()
        {
            // Only classes with the attribute placed directly on them (inherit is false) are
            // registered, such as soarea, sodistance, sogi, soif and sointersects.
            foreach (Type type in typeof(DsVelritix).Assembly.GetTypes())
            {
                if (type.IsDefined(typeof(SQLiteFunctionAttribute), false))
                    SQLiteFunction.RegisterFunction(type);
            }
        }
        public DsVelritix(string fileName) :
            base(fileName)
        {

        }
        public virtual DotSpatial.Data.Extent GetMaxExtent()
        {
            return new Extent()
            {
                MinX = Convert.ToDouble(MetadataInfo.Xmin),
                MinY = Convert.ToDouble(MetadataInfo.Ymin),
                MaxX = Convert.ToDouble(MetadataInfo.Xmax),
                MaxY = Convert.ToDouble(MetadataInfo.Ymax)
            };
        }

        public virtual Bitmap GetBitmap(DotSpatial.Data.Extent extent, Rectangle rect)
        {
            Bitmap bitmap = new Bitmap(rect.Width, rect.Height);
            // Map units per output pixel, taken from the width only; the height is sampled at the
            // same resolution, and the final draw stretches it to rect.Height.
            double resolution_current = (extent.MaxX - extent.MinX) / rect.Width;
            ResolutionInfo resolutionInfo = MetadataInfo.GetFixedResolutionInfo(resolution_current);
            int startcol = 0, startrow = 0, endcol = 0, endrow = 0;
            MetadataInfo.GetFixedIndex(extent.MinX, extent.MinY, extent.MaxX, extent.MaxY, resolutionInfo, ref startcol, ref startrow, ref endcol, ref endrow);
            // Edges of the fetched tile block in map units. Columns grow east from OriginX and
            // rows grow south from OriginY, and each tile spans 256 pixels at the chosen level's
            // resolution.
            double fix_xmin = MetadataInfo.OriginX + startcol * resolutionInfo.resolution * 256;
            double fix_ymin = MetadataInfo.OriginY - (endrow + 1) * resolutionInfo.resolution * 256;
            double fix_xmax = MetadataInfo.OriginX + (endcol + 1) * resolutionInfo.resolution * 256;
            double fix_ymax = MetadataInfo.OriginY - startrow * resolutionInfo.resolution * 256;
            // Pixel offset and size of the requested extent inside the mosaic. Example: OriginX 0,
            // resolution 2 and startcol 3 give fix_xmin 1536; a MinX of 1600 then gives source_x =
            // floor(64 / 2) = 32.
            double source_x = Math.Floor((extent.MinX - fix_xmin) / resolutionInfo.resolution);
            double source_y = Math.Floor((fix_ymax - extent.MaxY) / resolutionInfo.resolution);
            double source_width = Math.Ceiling((extent.MaxX - extent.MinX) / resolutionInfo.resolution);
            double source_height = Math.Ceiling((extent.MaxY - extent.MinY) / resolutionInfo.resolution);
            RectangleF sourceRect = new RectangleF((float)source_x, (float)source_y, (float)source_width, (float)source_height);
            RectangleF targetRect = new RectangleF(0, 0, rect.Width, rect.Height);
            OpenConnection();
            TileCollection tilecollection = new TileCollection(Connection, resolutionInfo.level, startcol, startrow, endcol, endrow);
            CloseConnection();
            int count_x = 256 * (endcol - startcol + 1);
            int count_y = 256 * (endrow - startrow + 1);
            // A mosaic wider or taller than 10000 pixels is not built, and the caller gets the
            // blank bitmap of the requested size; for example, 40 columns make 10240 pixels.
            if (count_x > 10000 || count_y > 10000)
            {
                return bitmap;
            }
            using (Bitmap temp = new Bitmap(count_x, count_y, PixelFormat.Format32bppArgb))
            {
                using (Graphics graphics = Graphics.FromImage(temp))
                {
                    foreach (Tile tile in tilecollection)
                    {
                        // A tile row without data (NULL tile_data) leaves its place blank.
                        if (tile.buffer == null)
                            continue;
                        // Each tile is placed by its offset from the first column and row, so tile
                        // (startcol, startrow) lands at 0,0.
                        int offsetx = (tile.col - startcol) * 256;
                        int offsety = (tile.row - startrow) * 256;
                        using (MemoryStream ms = new MemoryStream(tile.buffer))
                        {
                            using (Bitmap tileBitmap = new Bitmap(ms))
                            {
                                graphics.DrawImage(tileBitmap, new Rectangle(offsetx, offsety, 256, 256), new Rectangle(0, 0, 256, 256), GraphicsUnit.Pixel);
                            }
                        }
                    }
                }
                using (Graphics graphics = Graphics.FromImage(bitmap))
                {
                    // Crops the requested extent out of the mosaic and scales it onto the whole
                    // output bitmap.
                    graphics.DrawImage(temp, targetRect, sourceRect, GraphicsUnit.Pixel);
                }
            }
            return bitmap;
        }


        /// <summary>
        /// All six vector and graphic variants share VectorVelritix. Any type not listed returns
        /// null, so callers must check the result.
        /// </summary>
        public static IDsVelritix OpenVelritix(string fileName)
        {
            IDsVelritix result = null;
            VelritixType type = GetVelritixType(fileName);
            switch (type)
            {
                case VelritixType.vector:
                case VelritixType.vectorbytes:
                case VelritixType.vectorbytesfts5:
                case VelritixType.graphic:
                case VelritixType.graphicbytes:
                case VelritixType.graphicbytesfts5:                
                    result = new VectorVelritix(fileName);
                    break;
                case VelritixType.image:
                    result = new ImageVelritix(fileName);
                    break;
                case VelritixType.online:
                    result = new OnlineVelritix(fileName);
                    break;
                default:
                    break;
            }
            return result;
        }
    }
}
