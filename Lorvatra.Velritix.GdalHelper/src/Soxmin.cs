/*
 * Registers soxmin(json) as a SQLite scalar function giving the smallest X of the shape's
 * envelope. A null argument, an unrecognised shape or any other failure gives 0, which looks the
 * same as a real 0.
 */
using System.Data.SQLite;

namespace Lorvatra.Velritix.GdalHelper
{
    [SQLiteFunction(Name = "soxmin", Arguments = 1, FuncType = FunctionType.Scalar)]
    public class Soxmin : SQLiteFunction
    {
        public override object Invoke(object[] args)
        {
            double xValue = 0;

            try
            {
                OSGeo.OGR.Envelope env = new OSGeo.OGR.Envelope();
                OSGeo.OGR.Geometry geometry = GeometryHelper.JsonStrToGeometry(args[0].ToString());
                geometry.GetEnvelope(env);
                xValue = env.MinX;
            }
            catch { }
            return xValue;
        }
    }
}
