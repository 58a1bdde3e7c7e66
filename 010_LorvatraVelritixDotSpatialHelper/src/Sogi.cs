using System;
using System.Data.SQLite;
using System.Linq;
using GeoAPI.Geometries;
using NetTopologySuite.Geometries;

namespace Lorvatra.Velritix.DotSpatialHelper
{
    /// <summary>
    /// SQL aggregate sogi(json) intersects all non-empty shapes in the group and returns the result
    /// as JSON, or an empty string.
    /// </summary>
    [SQLiteFunction(Name = "sogi", Arguments = 1, FuncType = FunctionType.Aggregate)]
    public class Sogi : SQLiteFunction
    {
        /// <summary>
        /// Holds the running intersection as JSON; "no" marks an empty result and stops further
        /// intersecting.
        /// </summary>
        private string argrr = null;

        /// <summary>
        /// 求几何区域交集
        /// </summary>
        public override void Step(object[] arg1, int stepNumber, ref object arg0)
        {
            if (arg1[0] == null || string.IsNullOrEmpty(arg1[0].ToString()))
            {
                return;
            }
            try
            {
                IGeometry source = Lorvatra.Velritix.DotSpatialHelper.GeometryHelper.JsonStrToGeometry(arg1[0].ToString());
                if (source == null)
                {
                    return;
                }
                if (string.IsNullOrEmpty(argrr))
                {
                    argrr = arg1[0].ToString();
                }
                else if (!argrr.Equals("no"))
                {
                    IGeometry targetGeo = Lorvatra.Velritix.DotSpatialHelper.GeometryHelper.JsonStrToGeometry(argrr);
                    IGeometry result = targetGeo.Intersection(source);
                    if (result == null || result.IsEmpty)
                    {
                        argrr = "no";
                    }
                    else
                    {
                       argrr=Lorvatra.Velritix.DotSpatialHelper.GeometryHelper.GeometryToJsonStr(result);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Clears the state after returning it, because the field is shared by the next group.
        /// </summary>
        public override object Final(object contextData)
        {
            if (argrr == null||argrr.Equals("no"))
            {
                argrr = "";
            }
            contextData = argrr;
            argrr = null;
            return contextData;
        }
    }
}
