using System.Data.SQLite;

namespace Lorvatra.Velritix.GdalHelper
{
    [SQLiteFunction(Name = "soxo", Arguments = 2, FuncType = FunctionType.Scalar)]
    public class Soxo : SQLiteFunction
    {
        /// <summary>
        /// Returns the JSON of the first shape minus the second. Empty input or any failure gives
        /// an empty string.
        /// </summary>
        public override object Invoke(object[] arg1)
        {
            string retval = string.Empty;
            if ((arg1[0] == null || string.IsNullOrEmpty(arg1[0].ToString()))
                || (arg1[1] == null || string.IsNullOrEmpty(arg1[1].ToString())))
            {
                retval = string.Empty;
            }
            else
            {

                try
                {
                    OSGeo.OGR.Geometry geometrySrc = GeometryHelper.JsonStrToGeometry(arg1[0].ToString());
                    OSGeo.OGR.Geometry geometryDest = GeometryHelper.JsonStrToGeometry(arg1[1].ToString());

                    OSGeo.OGR.Geometry geometry_Difference = geometrySrc.Difference(geometryDest);

                    if (geometry_Difference == null)
                    {
                        retval = string.Empty;
                    }
                    else
                    {
                        // A difference whose type the writer does not handle also gives an empty
                        // string.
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
