/*
 * Registers soxo(a, b) as a SQLite scalar function returning the part of shape a lying outside
 * shape b, as JSON text. An argument that is null or empty, or any exception, gives the empty
 * string, as does a difference whose type GeometryToJsonStr does not handle.
 */
using System.Data.SQLite;

namespace Lorvatra.Velritix.GdalHelper
{
    [SQLiteFunction(Name = "soxo", Arguments = 2, FuncType = FunctionType.Scalar)]
    public class Soxo : SQLiteFunction
    {
        public override object Invoke(object[] args)
        {
            string retval = string.Empty;
            if ((args[0] == null || string.IsNullOrEmpty(args[0].ToString()))
                || (args[1] == null || string.IsNullOrEmpty(args[1].ToString())))
            {
                retval = string.Empty;
            }
            else
            {

                try
                {
                    OSGeo.OGR.Geometry geometrySrc = GeometryHelper.JsonStrToGeometry(args[0].ToString());
                    OSGeo.OGR.Geometry geometryDest = GeometryHelper.JsonStrToGeometry(args[1].ToString());

                    // For the square (0,0)-(2,2) minus the rectangle (0,0)-(1,2), the difference
                    // is the rectangle (1,0)-(2,2).
                    OSGeo.OGR.Geometry geometry_Difference = geometrySrc.Difference(geometryDest);

                    if (geometry_Difference == null)
                    {
                        retval = string.Empty;
                    }
                    else
                    {
                        retval = GeometryHelper.GeometryToJsonStr(geometry_Difference);
                    }

                }
                catch
                {
                }
            }

            return retval;
        }
    }
}
