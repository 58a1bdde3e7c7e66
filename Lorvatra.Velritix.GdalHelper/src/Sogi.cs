using System;
using System.Linq;
using System.Data.SQLite;

namespace Lorvatra.Velritix.GdalHelper
{
    [SQLiteFunction(Name = "sogi", Arguments = 1, FuncType = FunctionType.Aggregate)]   
    public class Sogi : SQLiteFunction
    {
        // arg0, this use's own context data, holds the running intersection as JSON; "no" marks
        // an empty result and stops further intersecting.
        public override void Step(object[] arg1, int stepNumber, ref object arg0)
        {
            if (arg1[0] == null || string.IsNullOrEmpty(arg1[0].ToString()))
            {
                return;
            }
            try
            {
                OSGeo.OGR.Geometry geometry_src = GeometryHelper.JsonStrToGeometry(arg1[0].ToString());

                if (geometry_src == null)
                    return;

                if (string.IsNullOrEmpty(arg0 as string))
                {
                    arg0 = arg1[0].ToString();
                }
                else if (!arg0.Equals("no"))
                {
                    OSGeo.OGR.Geometry geometry_r = GeometryHelper.JsonStrToGeometry((string)arg0);
                    OSGeo.OGR.Geometry geometry_union = geometry_r.Intersection(geometry_src);
                    if (geometry_union == null || geometry_union.IsEmpty())
                    {
                        arg0 = "no";
                    }
                    else
                    {         
                        arg0 = GeometryHelper.GeometryToJsonStr(geometry_union); 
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
