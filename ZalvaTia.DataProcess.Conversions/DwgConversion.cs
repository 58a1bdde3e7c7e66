using DotSpatial.Data;
using Teigha.DatabaseServices;

namespace ZalvaTia.DataProcess.Conversions
{
    /// <summary>
    /// Cuts a DWG drawing's model space into a tile package. The caller keeps Teigha's runtime
    /// services alive during the call.
    /// </summary>
    public class DwgConversion
    {
        /// <summary>
        /// DWG切片, with the arguments of ImageConversion.WriteTilesToVelritix (leaveout is not
        /// used: a drawing has no white border). The tiles cover the drawing's extents, or its
        /// limits when it is empty. Entities are not drawn yet: the tiles are left transparent.
        /// </summary>
        public static void WriteTilesToVelritix(string fileName, string velritixPath, string baseKey, string name, int tileSize,
            int maxLevel, int leaveout, int minLevel, int offsetX, int offsetY, bool blCoordinate, double dpt, IProgressHandler progressHandler)
        {
            using (var database = new Database(false, true))
            {
                database.ReadDwgFile(fileName, FileOpenMode.OpenForReadAndAllShare, false, "");
                HostApplicationServices.WorkingDatabase = database;
                try
                {
                    double xMin, yMin, xMax, yMax;
                    CadHelper.GetExtents(database, out xMin, out yMin, out xMax, out yMax);
                    var writer = new TilePackageWriter
                    {
                        Name = name, BaseKey = baseKey, TileSize = tileSize, MinLevel = minLevel, MaxLevel = maxLevel, Resolution = dpt,
                        OffsetX = offsetX, OffsetY = offsetY, BLCoordinate = blCoordinate, Wkt = TilePackageWriter.ReadProjection(fileName),
                        XMin = xMin, YMin = yMin, XMax = xMax, YMax = yMax,
                    };
                    writer.Write(velritixPath, progressHandler);
                }
                finally
                {
                    HostApplicationServices.WorkingDatabase = null;
                }
            }
        }
    }
}
