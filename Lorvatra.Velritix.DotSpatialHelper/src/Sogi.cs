/*
 * SQL aggregate sogi(geom) intersects the JSON geometries of a group one row at a time and returns
 * the result as JSON, or an empty string.
 */
using System;
using System.Data.SQLite;
using System.Linq;
using GeoAPI.Geometries;
using NetTopologySuite.Geometries;

namespace Lorvatra.Velritix.DotSpatialHelper
{
    [SQLiteFunction(Name = "sogi", Arguments = 1, FuncType = FunctionType.Aggregate)]
    public class Sogi : SQLiteFunction
    {
        /// <summary>
        /// 求几何区域交集. contextData, this use's own, holds the running intersection as
        /// JSON; "no" marks an empty result and stops further intersecting.
        /// </summary>
        public override void Step(object[] args, int stepNumber, ref object contextData)
        {
            // NULL and empty values, and values that parse to null, are skipped without touching
            // the running result.
            if (args[0] == null || string.IsNullOrEmpty(args[0].ToString()))
            {
                return;
            }
            try
            {
                IGeometry source = Lorvatra.Velritix.DotSpatialHelper.GeometryHelper.JsonStrToGeometry(args[0].ToString());
                if (source == null)
                {
                    return;
                }
                if (string.IsNullOrEmpty(contextData as string))
                {
                    // The first usable value is kept as its original text, so a one-row group
                    // returns its input unchanged.
                    contextData = args[0].ToString();
                }
                else if (!contextData.Equals("no"))
                {
                    IGeometry targetGeo = Lorvatra.Velritix.DotSpatialHelper.GeometryHelper.JsonStrToGeometry((string)contextData);
                    // Example: squares 0..2 and 1..3 leave the square 1..2, stored as rings JSON.
                    // A result GeometryToJsonStr cannot write, such as a point, throws into the
                    // catch and leaves the previous result in place.
                    IGeometry result = targetGeo.Intersection(source);
                    if (result == null || result.IsEmpty)
                    {
                        contextData = "no";
                    }
                    else
                    {
                       contextData=Lorvatra.Velritix.DotSpatialHelper.GeometryHelper.GeometryToJsonStr(result);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Returns this use's intersection; the next group or query starts with its own context
        /// data.
        /// </summary>
        public override object Final(object contextData)
        {
            // A group with no usable rows (null context) and an empty intersection both return an
            // empty string.
            if (contextData == null||contextData.Equals("no"))
            {
                contextData = "";
            }
            return contextData;
        }
    }
}
