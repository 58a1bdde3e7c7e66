/*
 * Exposes a feature number and vendor code as public static fields that any code can reassign.
 */
namespace Lorvatra.Safety
{
    public class SafeNetCode
    {
        public static int FeatureID = 1203;
        public static string Code = "YOUR_SAFENET_VENDOR_CODE";
    }
}
