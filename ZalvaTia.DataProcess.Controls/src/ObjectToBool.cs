/*
 * Maps any non-null value to true and null to false; converting back always returns null, so the
 * binding only makes sense in one direction.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace ZalvaTia.DataProcess.Controls
{
    public class ObjectToBool : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value != null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
