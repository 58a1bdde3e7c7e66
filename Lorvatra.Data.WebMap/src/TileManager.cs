/*
 * Turns a map envelope and a control size into a grid of tile bitmaps from a
 * BrutileServiceProvider. The constructor reads the level range from the schema's resolution keys.
 * GetTiles then chooses a level with GetBestFitZoomLevel, lists the covering tiles with
 * GetTileInfosInExtent, downloads them in parallel into a column-by-row grid, and returns that
 * grid together with the envelopes of its corner tiles. StitchTiles is a separate static step that
 * draws such a grid into one image at a chosen opacity.
 */
using BruTile;
using BruTile.Cache;
using BruTile.Web;
using GeoAPI.Geometries;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Lorvatra.Data.WebMap
{
    public class TileManager
    {
        private ITileSource _tileSource;
        private TileSchema _tileSchema;
        private int _maxLevel = 18;
        private int _minLevel = 0;

        public TileManager(ServiceProvider serviceProvider)
        {
            // The provider must be a BrutileServiceProvider. With any other type the as-cast
            // yields null and this line throws a NullReferenceException.
            _tileSource = (serviceProvider as BrutileServiceProvider).TileSource;
            _tileSchema = _tileSource.Schema as TileSchema;
            // Keys are parsed as integers, so AmapSchema's keys 5 to 18 give levels 5 to 18, and a
            // non-numeric key makes int.Parse throw. GetBestFitZoomLevel later indexes every key
            // between the two, so the keys must have no gaps.
            _maxLevel = _tileSchema.Resolutions.Max(x => int.Parse(x.Key));
            _minLevel = _tileSchema.Resolutions.Min(x => int.Parse(x.Key));
        }

        /// <summary>
        /// Returns the pixel width of the whole world at a level with 256-pixel tiles: level 3
        /// gives 256 &lt;&lt; 3 = 2048. The shift is done on a 32-bit uint, so level 24 wraps to 0.
        /// </summary>
        public static uint MapSize(int levelOfDetail)
        {
            return (uint)256 << levelOfDetail;
        }

        /// <summary>
        /// 根据地图包含的矩形均值和地图控件的大小，获取最佳显示级别
        /// </summary>
        /// <param name="envelope"></param>
        /// <param name="rectangle"></param>
        /// <returns></returns>
        public int GetBestFitZoomLevel(Envelope envelope, Rectangle rectangle)
        {
            // Ground units needed per screen pixel to fit the envelope's width. A zero-width
            // rectangle makes this positive infinity, which selects the lowest level. If the
            // envelope's width is also zero the result is NaN, and no comparison succeeds, so the
            // highest level is kept.
            double xResolution = envelope.Width / rectangle.Width;
            int level = _maxLevel;

            // Walks from the coarsest level to the finest and stops at the first resolution finer
            // than needed. With Amap, a 256000-unit envelope shown in 500 pixels needs 512 per
            // pixel; levels 5 to 8 (4892 down to 611) are coarser, so level 9 (305.7) is chosen.
            for (int i = _minLevel; i <= _maxLevel; i++)
            {
                var res = _tileSchema.Resolutions[i.ToString()].UnitsPerPixel;
                if (xResolution > res)
                {
                    level = i;
                    break;
                }

            }

            return level;
        }
        /// <summary>
        /// 将二维的图拼接成一张图
        /// </summary>
        /// <param name="tiles">二维的图数组按照图斌顺序存储 由左到右，由上到下</param>
        /// <returns></returns>
        public static Bitmap StitchTiles(System.Drawing.Bitmap[,] tiles, short opacity)
        {
            // The first array dimension is columns and the second is rows, matching the [col, row]
            // grid that GetTiles fills. Each cell gets a 256-pixel slot, so a 3-by-2 grid gives a
            // 768-by-512 image.
            int width = tiles.GetLength(0) * 256; int height = tiles.GetLength(1) * 256; Bitmap img = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(img))
            {
                g.Clear(Color.Transparent);//设置背景为透明
                using (System.Drawing.Imaging.ImageAttributes imgAttributes = new System.Drawing.Imaging.ImageAttributes())
                {
                    System.Drawing.Imaging.ColorMatrix color = new System.Drawing.Imaging.ColorMatrix();
                    // Matrix33 scales the alpha channel, so opacity is a percentage: 100 draws the
                    // tiles unchanged and 40 draws them at 0.4 alpha over the transparent
                    // background. Null cells stay transparent.
                    color.Matrix33 = (float)opacity / 100; imgAttributes.SetColorMatrix(color, System.Drawing.Imaging.ColorMatrixFlag.Default, System.Drawing.Imaging.ColorAdjustType.Bitmap);
                    for (int tilesRow = 0; tilesRow < tiles.GetLength(1); tilesRow++)
                    {
                        for (int tilesCol = 0; tilesCol < tiles.GetLength(0); tilesCol++)
                        {
                            if (tiles[tilesCol, tilesRow] != null)
                            {
                                var tmpImg = tiles[tilesCol, tilesRow];
                                // Each tile is drawn at its own size from the corner of its slot,
                                // so a tile larger than 256 pixels spills into the next slot and a
                                // smaller one leaves a transparent gap.
                                g.DrawImage(tmpImg,
                                   new Rectangle(tilesCol * 256, tilesRow * 256, tmpImg.Width, tmpImg.Height), 
                                   0, 0, tmpImg.Width, tmpImg.Height, GraphicsUnit.Pixel, imgAttributes); //将tiles图片画在img上
                            }
                        }
                    }
                }
            }
            return img;
        }

        /// <summary>
        /// 根据矩形范围和层级计算起始和结束的图块序列
        /// </summary>
        /// <param name="envelope"></param>
        /// <param name="level"></param>
        /// <returns></returns>
        public List<TileInfo> GetTileInfosInExtent(Envelope envelope, int level)
        {
            var tileInfos = new List<TileInfo>();
            var resolutions=_tileSchema.Resolutions.Select(x => x.Value).ToList();
           
            // If no resolution has the requested Id, these bounds and res all stay 0, and the
            // loops below test a single zero-size tile at the origin.
            var colStart = 0;
            var colEnd = 0;
            var rowStart = 0;
            var rowEnd = 0;
            double res = 0;
            foreach (var resolution in resolutions)
            {
                if (resolution.Id == level.ToString())
                {
                    res = resolution.UnitsPerPixel;
                    // Columns count tile widths (res * 256) east from OriginX. At Amap level 9 a
                    // tile spans about 78271.5 units, so x = 12958000 gives floor(32995786.9 /
                    // 78271.5) = 421.
                    int minXCol = (int)Math.Floor((envelope.MinX - _tileSchema.OriginX) / (res * 256));
                    int maxXCol = (int)Math.Floor((envelope.MaxX - _tileSchema.OriginX) / (res * 256));
                    int minYRow = 0;
                    int maxYRow = 0;

                    // Rows count tile heights downward from OriginY: y = 4852000 at the same level
                    // gives floor(15185827.9 / 78271.5) = 194. MaxY therefore yields the smaller
                    // row, and the Min and Max calls put the two rows in order.
                    minYRow = (int)Math.Floor((Math.Abs(_tileSchema.OriginY - envelope.MinY) / (res * 256)));
                    maxYRow = (int)Math.Floor((Math.Abs(_tileSchema.OriginY - envelope.MaxY) / (res * 256)));
                    colStart = Math.Min(minXCol, maxXCol);
                    colEnd = Math.Max(minXCol,maxXCol);
                    rowStart = Math.Min(minYRow, maxYRow);
                    rowEnd =Math.Max(minYRow, maxYRow);
                    break;
                }
            }

            //计算出xmin,xmax,ymin,ymax在那些块范围之内 
            for (int col = colStart; col <= colEnd; col++)//col isaxis on x 
            {
                // Rebuilds each tile's ground bounds from its indexes and keeps only the tiles
                // that intersect the envelope. GeoAPI's Envelope takes (x1, x2, y1, y2), while
                // Extent takes (minX, minY, maxX, maxY).
                double xMin = _tileSchema.OriginX + res * 256 * col;
                double xMax = _tileSchema.OriginX + res * 256 * (col + 1);
                for (int row = rowStart; row <= rowEnd; row++)//row isaxis on y 
                {
                    double yMin = _tileSchema.OriginY - res * 256 * (row + 1);
                    double yMax = _tileSchema.OriginY - res * 256 * row;
                    var tileEnvelope = new Envelope(xMin, xMax, yMin, yMax);
                    if (envelope.Intersects(tileEnvelope))
                    {
                        var info = new TileInfo
                        {
                            Index = new TileIndex(col, row, level.ToString()),
                            Extent = new Extent(xMin, yMin, xMax, yMax)
                        };
                        tileInfos.Add(info);
                    }
                }
            }

            return tileInfos;
        }

        /// <summary>
        /// 取图并拼接各个图块 返回未属性投影的图块信息
        /// </summary>
        /// <param name="envelope">可视范围</param>
        /// <param name="bounds">图的尺寸</param>
        /// <returns></returns>
        public Tiles GetTiles(Envelope envelope, Rectangle bounds, CancellationTokenSource cancelTokenSource = null)
        {
            Coordinate topLeft = new Coordinate(envelope.MinX, envelope.MaxY);
            Coordinate bottomRight = new Coordinate(envelope.MaxX, envelope.MinY);
            int zoom = GetBestFitZoomLevel(envelope, bounds);
            List<TileInfo> tileInfos = GetTileInfosInExtent(envelope, zoom);
            if (tileInfos.Count == 0)
                return null;
            var colStart = tileInfos.Min(x => x.Index.Col);
            var colEnd = tileInfos.Max(x => x.Index.Col);
            var rowStart = tileInfos.Min(x => x.Index.Row);
            var rowEnd = tileInfos.Max(x => x.Index.Row);
            // The grid is sized from the tile index bounds and indexed [col - colStart, row -
            // rowStart], the layout StitchTiles expects. Each parallel iteration writes only its
            // own cell.
            Bitmap[,] bmps = new Bitmap[colEnd - colStart + 1, rowEnd - rowStart + 1];
            //计算出该范围对应的行号列号
            ParallelOptions po = new ParallelOptions() { MaxDegreeOfParallelism = -1 };
            Parallel.For(colStart, colEnd + 1, po, (col, colLoopState) =>
            {
                Parallel.For(rowStart, rowEnd + 1, po, (row, rowLoopState) =>
                {
                    // Cancellation is checked only at the start of each cell. Stopping both loops
                    // leaves the cells not yet reached as null, while iterations that have already
                    // started still run to the end.
                    if (cancelTokenSource != null && cancelTokenSource.IsCancellationRequested)
                    {
                        colLoopState.Stop();
                        rowLoopState.Stop();
                        return;
                    }

                    try
                    {
                        // A cell inside the index bounds may have no TileInfo if its tile did not
                        // intersect the envelope. Any exception from this lookup, the provider
                        // cast, the download or the decoding is swallowed and leaves the cell
                        // null.
                        var tileInfo = tileInfos.Where(x => x.Index.Col == col && x.Index.Row == row).FirstOrDefault();
                        var data = (_tileSource.Provider as WebTileProvider).GetTile(tileInfo);
                        // GDI+ reads the stream for as long as the bitmap lives, so it stays open.
                        var bmp = new Bitmap(new System.IO.MemoryStream(data));
                        bmps[col - colStart, row - rowStart] = bmp;
                    }
                    catch { }
                });
            });



            // The corner tiles' envelopes let the caller place the stitched image on the map. The
            // top-left tile's MinX and MaxY give the image's upper-left ground point, and the
            // bottom-right tile's MaxX and MinY give its lower-right point.
            var topLeftInfo = tileInfos.Where(x => x.Index.Col == colStart && x.Index.Row == rowStart).FirstOrDefault();
            var topLeftTile = new Envelope(topLeftInfo.Extent.MinX, topLeftInfo.Extent.MaxX, topLeftInfo.Extent.MinY, topLeftInfo.Extent.MaxY);
            var bottomRightInfo = tileInfos.Where(x => x.Index.Col == colEnd && x.Index.Row == rowEnd).FirstOrDefault();
            var bottomRightTile = new Envelope(bottomRightInfo.Extent.MinX, bottomRightInfo.Extent.MaxX, bottomRightInfo.Extent.MinY, bottomRightInfo.Extent.MaxY);
            return new Tiles(bmps, topLeftTile, bottomRightTile);

        }

        /// <summary>
        /// 坐标系常量
        /// </summary>
        public static double MaxWebMercX = 2.0037497210840200E+07;
        public static double MinWebMercX = -2.0037497210840200E+07;
        public static double MaxWebMercY = 2.0037508343038800E+07;
        public static double MinWebMercY = -2.0037508343038800E+07;
        public static double EarthSemimajor = 6378137.0;
        public static double EarthSemiminor = 6356752.3142451793;
    }

    /// <summary>
    /// Holds the result of GetTiles: a [col, row] bitmap grid whose cells may be null, and the
    /// ground envelopes of its top-left and bottom-right tiles. The setters are private, so these
    /// references cannot be reassigned after construction.
    /// </summary>
    public class Tiles
    {
        public Tiles(Bitmap[,] bitmaps, Envelope topLeftTile, Envelope bottomRightTile)
        {
            BottomRightTile = bottomRightTile;
            TopLeftTile = topLeftTile;
            Bitmaps = bitmaps;
        }
        public Bitmap[,] Bitmaps { get; private set; }
        public Envelope TopLeftTile { get; private set; }
        public Envelope BottomRightTile { get; private set; }
    }
}
