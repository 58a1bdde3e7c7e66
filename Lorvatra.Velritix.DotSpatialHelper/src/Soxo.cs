/*
 * Registers the two-argument SQL scalar function soxo, which returns as JSON text the part of the
 * first geometry not covered by the second, computed with Difference.
 */
using System.Data.SQLite;

namespace Lorvatra.Velritix.DotSpatialHelper
{
    ///<summary>soxo(geom0,geom1):比较geom0与geom1交集返回geom0中其他部分。
    ///--@geom1 json文本格式几何图形。
    ///--@geom2 json文本格式几何图形。
    ///Insert-Select soxo('{"coordinates":[110.110243244561,20.0300231614865],"type":"Point"}','{"coordinates":[110.11020178946,20.0299915747297],"type":"Point"}')</summary >
    [SQLiteFunction(Name = "soxo", Arguments = 2, FuncType = FunctionType.Scalar)]
    public class Soxo : SQLiteFunction
    {
        public override object Invoke(object[] args)
        {
            string result = string.Empty;

            // A null or empty-text argument returns an empty string without parsing.
            if (args[0] == null || string.IsNullOrEmpty(args[0].ToString()) || args[1] == null || string.IsNullOrEmpty(args[1].ToString()))
            {
                result = string.Empty;
            }
            else
            {
                // Any exception during parsing, differencing or serializing is swallowed, leaving
                // the empty string.
                try
                {
                    var igeo1 = GeometryHelper.JsonStrToGeometry(args[0].ToString());
                    var igeo2 = GeometryHelper.JsonStrToGeometry(args[1].ToString());
                    var difference = igeo1.Difference(igeo2);

                    if (difference == null)
                    {
                        result = string.Empty;
                    }
                    else
                    {
                        // An empty difference, as when the second geometry covers the first, is
                        // still passed to GeometryToJsonStr rather than turned into an empty
                        // string as soxi does.
                        result = GeometryHelper.GeometryToJsonStr(difference);
                    }
                }
                catch
                {
                }
            }
            return result;
        }
    }
}
