/*
 * Registers sodistance(json) as a SQLite scalar function giving OGR's length of a shape in
 * GeometryHelper's JSON form. Null or empty input, or any failure while parsing or measuring,
 * gives 0.
 */
using System;
using System.Data.SQLite;

namespace Lorvatra.Velritix.GdalHelper
{
    [SQLiteFunction(Name = "sodistance", Arguments = 1, FuncType = FunctionType.Scalar)]  
    public class Sodistance : SQLiteFunction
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
                    retval = geometrySrc.Length();
                }
                catch
                {
                }
            }

            return retval;
        }
    }
}
