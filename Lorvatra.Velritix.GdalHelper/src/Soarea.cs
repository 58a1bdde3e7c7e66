/*
 * Registers soarea(json) with SQLite as a scalar function giving the area of a shape in
 * GeometryHelper's JSON form. Null or empty input, unreadable JSON, an unknown shape (parsed as
 * null) or any other exception gives 0.
 */
using System;
using System.Data.SQLite;

namespace Lorvatra.Velritix.GdalHelper
{
    [SQLiteFunction(Name = "soarea", Arguments = 1, FuncType = FunctionType.Scalar)]  
    public class Soarea : SQLiteFunction
    {
        public override object Invoke(object[] args)
        {
            Double retval = 0;

            if (args[0] == null || string.IsNullOrEmpty(args[0].ToString()))
            {
                retval = 0;
            }
            else
            {

                try
                {
                    OSGeo.OGR.Geometry geometrySrc = GeometryHelper.JsonStrToGeometry(args[0].ToString());
                    retval = geometrySrc.Area();
                 }
                catch
                {
                }
            }

            return retval;
        }
    }
}
