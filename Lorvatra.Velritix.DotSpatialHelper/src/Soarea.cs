/*
 * SQL scalar soarea(geom) parses a JSON geometry and returns its area, which is 0 for points and
 * lines.
 */
using GeoAPI.Geometries;
using NetTopologySuite.Geometries;
using System.Data.SQLite;
namespace Lorvatra.Velritix.DotSpatialHelper
{
    [SQLiteFunction(Name = "soarea", Arguments = 1, FuncType = FunctionType.Scalar)]
    public class Soarea : SQLiteFunction
    {
        /// <summary>
        /// 求面积
        /// </summary>
        public override object Invoke(object[] args)
        {
            double area = 0;
            // SQL NULL, whose text is empty, and empty text both give 0, and any parse failure
            // also leaves 0. The argument is read only through ToString, so a blob is not decoded.
            if (args[0] == null||string.IsNullOrEmpty(args[0].ToString()))
            {
                area = 0;
            }
            else
            {
                try
                {
                    string geoStr = args[0].ToString();
                    IGeometry geo = Lorvatra.Velritix.DotSpatialHelper.GeometryHelper.JsonStrToGeometry(geoStr);
                    area = geo.Area;
                }
                catch { }
            }
            return area;
        }
    }
}
