using System;
using System.Linq;
using System.Data.SQLite;

namespace Lorvatra.Velritix.GdalHelper
{
    [SQLiteFunction(Name = "sogi", Arguments = 1, FuncType = FunctionType.Aggregate)]   
    public class Sogi : SQLiteFunction
    {
        private String argrr = null;  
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

                if (string.IsNullOrEmpty(argrr))
                {
                    argrr = arg1[0].ToString();
                }
                else if (!argrr.Equals("no"))
                {
                    OSGeo.OGR.Geometry geometry_r = GeometryHelper.JsonStrToGeometry(argrr);
                    OSGeo.OGR.Geometry geometry_union = geometry_r.Intersection(geometry_src);
                    if (geometry_union == null || geometry_union.IsEmpty())
                    {
                        argrr = "no";
                    }
                    else
                    {         
                        argrr = GeometryHelper.GeometryToJsonStr(geometry_union); 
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
            if (argrr == null || argrr.Equals("no"))
            {
                argrr = "";
            }
            contextData = argrr;
            argrr = null;
           
            // 此处必须返回一个可以被转换为SQlite数据类型的类型
            return contextData;
        }
    }
}
