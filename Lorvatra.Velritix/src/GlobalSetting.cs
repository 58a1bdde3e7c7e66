/*
 * Lists the column names treated as system fields, including sp_id, the key AttributeTable and
 * GeometryTable match rows on. Each read builds a new array.
 */
using System.Collections.Generic;

namespace Lorvatra.Velritix
{
    public static class GlobalSetting
    {
        //系统标识
        public static string[] SystemFields
        {
            get
            {
                List<string> values = new List<string>() 
                { 
                    "sp_id",
                    "dtBook",
                    "dtTime",
                    "dtPic", 
                    "dtDoc", 
                    "dtMark",
                };
                return values.ToArray();
            }
        }
    }
}
