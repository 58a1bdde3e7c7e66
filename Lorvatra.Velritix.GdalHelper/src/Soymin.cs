/*
 * Registers soymin(json) as a SQLite scalar function giving the smallest Y of the shape's
 * envelope. A null argument, an unrecognised shape or any other failure gives 0, which looks the
 * same as a real 0.
 */
using System.Data.SQLite;

namespace Lorvatra.Velritix.GdalHelper
{
    [SQLiteFunction(Name = "soymin", Arguments = 1, FuncType = FunctionType.Scalar)]
    public class Soymin : SQLiteFunction
    {
        public override object Invoke(object[] args)
        {
            double yValue = 0;

            try
            {
                OSGeo.OGR.Envelope env = new OSGeo.OGR.Envelope();
                OSGeo.OGR.Geometry geometry = GeometryHelper.JsonStrToGeometry(args[0].ToString());
                geometry.GetEnvelope(env);
                yValue = env.MinY;
            }
            catch { }
            return yValue;
        }
    }
 
}
