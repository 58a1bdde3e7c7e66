/*
 * Registers soif(a, b) as a SQLite scalar function returning a as text, or b as text when a is
 * null or its text is empty; soif('', 'x') gives 'x'.
 */
using System.Data.SQLite;

namespace Lorvatra.Velritix.GdalHelper
{
    [SQLiteFunction(Name = "soif", Arguments = 2, FuncType = FunctionType.Scalar)]  
    public class Soif : SQLiteFunction
    {
        public override object Invoke(object[] args)
        {
            string retval;

            if (args[0]==null || string.IsNullOrEmpty(args[0].ToString()))
            {
                retval = args[1].ToString();
            }
            else
            {
                retval = args[0].ToString();
            }
       
            return retval;
        }
    }
}
