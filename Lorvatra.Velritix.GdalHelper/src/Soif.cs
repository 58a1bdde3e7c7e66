using System.Data.SQLite;

namespace Lorvatra.Velritix.GdalHelper
{
    [SQLiteFunction(Name = "soif", Arguments = 2, FuncType = FunctionType.Scalar)]  
    public class Soif : SQLiteFunction
    {
        /// <summary>
        /// Returns the first argument as text, or the second one when the first is null or empty.
        /// </summary>
        public override object Invoke(object[] arg1)
        {
            string retval;

            if (arg1[0]==null || string.IsNullOrEmpty(arg1[0].ToString()))
            {
                retval = arg1[1].ToString();
            }
            else
            {
                retval = arg1[0].ToString();
            }
       
            return retval;
        }
    }
}
