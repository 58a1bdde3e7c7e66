/*
 * Gives one bool per LineJoinType option: the parameter names a member, parsed case-sensitively,
 * and an unknown name throws. Convert reports whether the value equals that member, and
 * ConvertBack returns that member when the bool is true, null otherwise.
 */
using System;
using System.Windows.Data;
using DotSpatial.Symbology;

namespace ZalvaTia.DataProcess.Controls
{
    public class LineJoinTypeToBool : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            LineJoinType type = (LineJoinType)value;
            LineJoinType check = (LineJoinType)Enum.Parse(typeof(LineJoinType), parameter.ToString());
            return type == check;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if ((bool)value == false) { return null; }
            return (LineJoinType)Enum.Parse(typeof(LineJoinType), parameter.ToString());
        }
    }
}
