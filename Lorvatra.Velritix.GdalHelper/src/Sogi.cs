/*
 * Registers sogi(json) as a SQLite aggregate returning the intersection of every row's shape as
 * JSON text. Step skips rows that are null, empty or not a recognised shape, keeps the first
 * usable row as given, and intersects each later row with the running result and re-serializes it.
 * Exceptions are swallowed, so a failing row leaves the running result unchanged.
 */
using System;
using System.Linq;
using System.Data.SQLite;

namespace Lorvatra.Velritix.GdalHelper
{
    [SQLiteFunction(Name = "sogi", Arguments = 1, FuncType = FunctionType.Aggregate)]   
    public class Sogi : SQLiteFunction
    {
        // contextData, this use's own, holds the running intersection as JSON; "no" marks
        // an empty result and stops further intersecting.
        public override void Step(object[] args, int stepNumber, ref object contextData)
        {
            if (args[0] == null || string.IsNullOrEmpty(args[0].ToString()))
            {
                return;
            }
            try
            {
                OSGeo.OGR.Geometry geometry_src = GeometryHelper.JsonStrToGeometry(args[0].ToString());

                if (geometry_src == null)
                    return;

                if (string.IsNullOrEmpty(contextData as string))
                {
                    // The first shape is stored as its original text, not re-serialized.
                    contextData = args[0].ToString();
                }
                else if (!contextData.Equals("no"))
                {
                    OSGeo.OGR.Geometry geometry_r = GeometryHelper.JsonStrToGeometry((string)contextData);
                    OSGeo.OGR.Geometry geometry_intersection = geometry_r.Intersection(geometry_src);
                    // Once an intersection is empty, "no" sticks for the rest of the group, since
                    // intersecting anything further with it would stay empty.
                    if (geometry_intersection == null || geometry_intersection.IsEmpty())
                    {
                        contextData = "no";
                    }
                    else
                    {         
                        contextData = GeometryHelper.GeometryToJsonStr(geometry_intersection); 
                    }
                   
                }
            }
            catch
            {
            }
        }

        public override object Final(object contextData)
        {
            // Returns an empty string when no row held a shape or the intersection came out empty.
            if (contextData == null || contextData.Equals("no"))
            {
                contextData = "";
            }
           
            // 此处必须返回一个可以被转换为SQlite数据类型的类型
            return contextData;
        }
    }
}
