using System;
using System.Data.SQLite;
using System.Text;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO;
using GeoAPI.Geometries;

namespace Lorvatra.Velritix.DotSpatialHelper
{
    /// <summary>
    /// SQL scalar sointersects(a, b) tests whether two JSON shapes intersect; any failure gives
    /// false.
    /// </summary>
    [SQLiteFunction(Name = "sointersects", Arguments = 2, FuncType = FunctionType.Scalar)]
    public class SoIntersects : SQLiteFunction
    {
        public override object Invoke(object[] arg1)
        {
            bool b = false;
            try
            {
                object o = arg1[0];
                Type type = o.GetType();
                string bs = null;
                switch (type.Name)
                {
                    case "Byte[]":
                        // Blob values are decoded with the system default code page before parsing
                        // as JSON.
                        bs = System.Text.Encoding.Default.GetString((byte[])o);
                        break;
                    default:
                        bs = o.ToString();
                        break;
                }

                IGeometry geo1 = Lorvatra.Velritix.DotSpatialHelper.GeometryHelper.JsonStrToGeometry(bs);
                // The second shape may be a blob as well, decoded like the first.
                IGeometry geo2 = Lorvatra.Velritix.DotSpatialHelper.GeometryHelper.JsonStrToGeometry(arg1[1] is byte[] ? System.Text.Encoding.Default.GetString((byte[])arg1[1]) : arg1[1].ToString());
                b = geo1.Intersects(geo2);
            }
            catch { }
            return b;
        }
    }
}
