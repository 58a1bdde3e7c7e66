/*
 * SQL scalar soif(a, b) returns the text of its first argument unless that is NULL or empty, and
 * otherwise the text of its second.
 */
using DotSpatial.Data;
using System.Data.SQLite;
using NetTopologySuite.IO;
using NetTopologySuite.Geometries;
using NetTopologySuite.GeometriesGraph;
using NetTopologySuite.Algorithm;
using NetTopologySuite.Operation.Union;
using GeoAPI.Geometries;

namespace Lorvatra.Velritix.DotSpatialHelper
{
    [SQLiteFunction(Name = "soif", Arguments = 2, FuncType = FunctionType.Scalar)]
    public class Soif : SQLiteFunction
    {
        /// <summary>
        /// 如果参数1不为空，则返回参数1结果，否则返回参数2结果
        /// </summary>
        public override object Invoke(object[] args)
        {
            string result;
            // A NULL argument has empty text, so it falls through to b. The result is always a
            // string, so a number 5 comes back as "5".
            if (args[0] == null || string.IsNullOrEmpty(args[0].ToString()))
            {
                result = args[1].ToString();
            }
            else
            {
                result = args[0].ToString();
            }
            return result;
        }
    }
}
