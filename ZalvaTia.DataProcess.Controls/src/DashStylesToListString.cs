/*
 * A WPF value converter that maps a List<DashStyle> to Chinese display names for Custom, Dash and
 * DashDot. Every other style is skipped, so the output can be shorter than the input and its
 * positions need not match. Nothing is caught: a null value or a value of another type throws.
 * ConvertBack always returns null.
 */
namespace ZalvaTia.DataProcess.Controls
{
    #region using
    using System;
    using System.Collections.Generic;
    using System.Drawing.Drawing2D;
    using System.Globalization;
    using System.Windows.Data;

    #endregion

    /// <summary>
    /// DashStylesToListString helper class
    /// </summary>
    public class DashStylesToListString : IValueConverter
    {
        #region IValueConverter 成员

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var list = new List<string>();
            foreach (DashStyle item in (List<DashStyle>)value)
            {
                switch (item)
                {
                    case DashStyle.Custom:
                        list.Add("自定义");
                        break;
                    case DashStyle.Dash:
                        list.Add("短划线");
                        break;
                    case DashStyle.DashDot:
                        list.Add("重复短划线");
                        break;
                    // Solid, Dot, DashDotDot and any other style fall through here and add no
                    // entry.
                    default:
                        break;
                }
            }

            return list;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }

        #endregion
    }
}
