/*
 * Rebuilds one comma-separated argument string from the command line and parses it into twelve
 * fields: paths, tile size, level range, trim width, offsets, a coordinate flag and a distance
 * value. It then hands them to the tile writer chosen by the source file's extension. The first
 * four fields pass through LayerConversion.TmpStringToFileName before use. Shapefiles, raster
 * images and DWG drawings each go to their own conversion class with the same argument list, and
 * DWG work runs inside a Teigha services scope.
 */
using System;
using System.IO;
using System.Text;

namespace ZalvaTia.DataProcess.Conversions.TileCreator
{
    internal class Program
    {
        /// <summary>
        /// 生成切片瓦片命令调用
        /// </summary>
        /// <param name="args">参数,「原始文件完整路径」、「80级输出目录路径」、「80级输出basekey」、「80级头文件名」、「80级切片尺寸行列数」、「切片开始等级」、「切片结束等级」、「切片切图去白边宽度」、「切片切割瓦片偏移X方向」、「切片切割瓦片偏移Y方向」、「切片是否使用BLCoordinate坐标系」、「切片瓦片最小级数的px(宽度高度较大值)对应的实际距离的亿分之一」，参数间用英文逗号（,）分隔,示例：TileCreator,E:\CreateTileDemo\FeatureData\d002.shp,E:\CreateTileDemo\FeatureData\FeatureData.velritix,FeatureData,FeatureData,256,10,18,0,0,0,false,0.0349419403053304,</param>
        private static void Main(string[] args)
        {
            // The shell may split the input at spaces. The pieces are joined again with the space
            // the shell took out, so a path such as "/my data/a.shp" stays whole before the comma
            // split.
            StringBuilder sb = new StringBuilder();
            foreach (var arg in args)
            {
                if (sb.Length > 0)
                    sb.Append(' ');
                sb.Append(arg);
            }

            // Splitting happens after the rejoin, so a comma inside any path shifts every later
            // field and changes the piece count.
            string[] strArgs = sb.ToString().Split(',');
            // Only exactly twelve pieces are handled; any other count, such as thirteen from a
            // trailing comma, leaves Main returning without doing anything.
            switch (strArgs.Length)
            {
                case 12:
                    System.String fileName = LayerConversion.TmpStringToFileName(strArgs[0]);
                    System.String velritixPath = LayerConversion.TmpStringToFileName(strArgs[1]);
                    System.String baseKey = LayerConversion.TmpStringToFileName(strArgs[2]);
                    System.String name = LayerConversion.TmpStringToFileName(strArgs[3]);
                    // The Parse calls throw on text they cannot read, ending the run before any
                    // tiles are written. Double.Parse reads the decimal separator of the current
                    // culture, so a value such as "0.0349" depends on the machine's settings.
                    System.Int32 tileSize = System.Int32.Parse(strArgs[4]);

                    System.Int32 minLevel = System.Int32.Parse(strArgs[5]);
                    System.Int32 maxLevel = System.Int32.Parse(strArgs[6]);
                    System.Int32 leaveout = System.Int32.Parse(strArgs[7]);
                    System.Int32 offsetX = System.Int32.Parse(strArgs[8]);
                    System.Int32 offsetY = System.Int32.Parse(strArgs[9]);
                    System.Boolean blCoordinate = System.Boolean.Parse(strArgs[10]);
                    System.Double dpt = System.Double.Parse(strArgs[11]);

                    // Lowercasing lets ".SHP" or ".Tif" match the cases below; an extension with
                    // no matching case falls through and nothing is written.
                    string extension = Path.GetExtension(fileName).ToLower();
                    switch (extension)
                    {
                        case ".shp":
                            // The levels are passed as maxLevel, then leaveout, then minLevel, not
                            // in parse order; all three calls use this same order.
                            FeatureConversion.WriteTilesToVelritix(fileName,
                                                                                            velritixPath, baseKey,
                                                                                            name, tileSize,
                                                                                            maxLevel, leaveout,
                                                                                            minLevel, offsetX, offsetY,
                                                                                            blCoordinate, dpt, null);
                            break;
                        case ".img":
                        case ".jpg":
                        case ".tif":
                            ImageConversion.WriteTilesToVelritix(fileName,
                                                                                            velritixPath, baseKey,
                                                                                            name, tileSize,
                                                                                            maxLevel, leaveout,
                                                                                            minLevel, offsetX, offsetY,
                                                                                            blCoordinate, dpt, null);
                            break;
                        case ".dwg":
                            // The Teigha services object lives only for the DWG call and is
                            // disposed when it returns or throws.
                            using (new Teigha.Runtime.Services())
                                DwgConversion.WriteTilesToVelritix(fileName,
                                                                                            velritixPath, baseKey,
                                                                                            name, tileSize,
                                                                                            maxLevel, leaveout,
                                                                                            minLevel, offsetX, offsetY,
                                                                                            blCoordinate, dpt, null);
                            break;
                    }
                    break;
            }
        }
    }
}
