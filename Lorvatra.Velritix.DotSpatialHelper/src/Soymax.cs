/*
 * Registers the one-argument SQL scalar function soymax, which converts its JSON geometry text
 * through GeometryHelper and returns the largest Y of the geometry's bounding envelope.
 */
using System.Data.SQLite;

namespace Lorvatra.Velritix.DotSpatialHelper
{
    ///<summary>soymax(geom0):返回结果几何图形矩阵最大的Y数值。
    ///--@geom1 json文本格式几何图形。
    ///Insert-Select soymax('{"coordinates":[110.110243244561,20.0300231614865],"type":"Point"}')</summary >
    [SQLiteFunction(Name = "soymax", Arguments = 1, FuncType = FunctionType.Scalar)]
    public class Soymax : SQLiteFunction
    {
        public override object Invoke(object[] args)
        {
            double result = 0;

            // Any failure is swallowed and 0 is returned, which cannot be told apart from a real
            // 0.
            try
            {
                var igeo1 = GeometryHelper.JsonStrToGeometry(args[0].ToString());
                var ienv = igeo1.EnvelopeInternal;

                result = ienv.MaxY;
            }
            catch
            {
            }

            return result;
        }
    }
}
