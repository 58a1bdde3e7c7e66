/*
 * SQL scalar sodistance(geom) parses a JSON geometry and returns its length: a line's length, a
 * polygon's perimeter, or 0 for a point.
 */
using GeoAPI.Geometries;
using NetTopologySuite.Geometries;
using System.Data.SQLite;

namespace Lorvatra.Velritix.DotSpatialHelper
{
   [SQLiteFunction(Name = "sodistance", Arguments = 1, FuncType = FunctionType.Scalar)]
    public class Sodistance : SQLiteFunction
    {
       /// <summary>
       /// 求长度
       /// </summary>
        public override object Invoke(object[] args)
        {
            double distance = 0;
            // NULL or empty text gives 0, and a parse failure leaves 0 through the catch.
            if (args[0] == null||string.IsNullOrEmpty(args[0].ToString()))
            {
                distance = 0;
            }
            else
            {
                try
                {
                    string geoStr = args[0].ToString();
                    IGeometry geo = Lorvatra.Velritix.DotSpatialHelper.GeometryHelper.JsonStrToGeometry(geoStr);
                    distance = geo.Length;
                }
                catch { }
            }
            return distance;
        }
    }
}
