/*
 * SQL scalar sointersects(a, b) parses two JSON geometries, given as text or blob, through
 * GeometryHelper and returns whether they intersect.
 */
using System;
using System.Data.SQLite;
using System.Text;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO;
using GeoAPI.Geometries;

namespace Lorvatra.Velritix.DotSpatialHelper
{
    [SQLiteFunction(Name = "sointersects", Arguments = 2, FuncType = FunctionType.Scalar)]
    public class SoIntersects : SQLiteFunction
    {
        public override object Invoke(object[] args)
        {
            // Any failure, such as a NULL argument, unparseable text or text the parser returns as
            // null, ends in the catch and yields false.
            bool intersects = false;
            try
            {
                object value = args[0];
                Type type = value.GetType();
                string json = null;
                switch (type.Name)
                {
                    case "Byte[]":
                        // A blob is read as text in the system default encoding before parsing.
                        json = System.Text.Encoding.Default.GetString((byte[])value);
                        break;
                    default:
                        json = value.ToString();
                        break;
                }

                IGeometry geo1 = Lorvatra.Velritix.DotSpatialHelper.GeometryHelper.JsonStrToGeometry(json);
                // The second shape may be a blob as well, decoded like the first.
                IGeometry geo2 = Lorvatra.Velritix.DotSpatialHelper.GeometryHelper.JsonStrToGeometry(args[1] is byte[] ? System.Text.Encoding.Default.GetString((byte[])args[1]) : args[1].ToString());
                intersects = geo1.Intersects(geo2);
            }
            catch { }
            return intersects;
        }
    }
}
