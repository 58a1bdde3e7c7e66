/*
 * Acts as a one-way WPF value converter that maps a DotSpatial LineJoinType to a Chinese display
 * label. Input that cannot be converted yields null, and a join type without a label yields an
 * empty string.
 */
using DotSpatial.Symbology;
using System;
using System.Windows.Data;
namespace ZalvaTia.DataProcess.Controls
{
    public class LineJoinTypeToString : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                // A value that cannot be unboxed to LineJoinType, such as null or a string, throws
                // here, and the catch returns null.
                LineJoinType type = (LineJoinType)value;
                string ret = string.Empty;
                switch (type)
                {
                    case LineJoinType.Bevel:
                        ret = "夹角";
                        break;
                    case LineJoinType.Miter:
                        ret = "斜接";
                        break;
                    case LineJoinType.Round:
                        ret = "圆接";
                        break;
                }
                // Any enum value outside the three cases leaves ret as an empty string.
                return ret;
            }
            catch
            {
                return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Converting back is not implemented, so this method always returns null.
            return null;
        }
    }
}
