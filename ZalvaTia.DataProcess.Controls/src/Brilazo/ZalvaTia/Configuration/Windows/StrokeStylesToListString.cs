/*
 * Turns a List of StrokeStyle values into display labels, keeping their order, for binding a list
 * of choices. The conversion is one-way: ConvertBack returns null.
 */
using DotSpatial.Symbology;
using System;
using System.Collections.Generic;
using System.Windows.Data;

namespace Brilazo.ZalvaTia.Configuration.Windows
{
    public class StrokeStylesToListString : IValueConverter
    {
        public object Convert(object value, Type targetType,
                              object parameter, System.Globalization.CultureInfo culture)
        {
            // The value must be exactly a List of StrokeStyle, or the cast throws.
            List< StrokeStyle> strokeStyles = (List<StrokeStyle>)value;
            List<string> strokeStyleStrs= new List<string>();
            foreach (StrokeStyle item in strokeStyles)
            {
                switch (item)
                {
                    case StrokeStyle.Dash:
                        strokeStyleStrs.Add("简单线");
                        break;
                    case StrokeStyle.Symbolized:
                        strokeStyleStrs.Add("符号化线");
                        break;
                    case StrokeStyle.CustomDash:
                        strokeStyleStrs.Add("自定义");
                        break;
                    case StrokeStyle.Dot:
                        strokeStyleStrs.Add("散点");
                        break;
                    case StrokeStyle.Hashtag:
                        strokeStyleStrs.Add("记号");
                        break;
                    case StrokeStyle.Picture:
                        strokeStyleStrs.Add("图片");
                        break;
                    // Styles without a label are skipped. For example, a list holding Dash and one
                    // unlabeled style gives a single label, so label indexes may not match style
                    // indexes.
                    default:
                        break;
                }
            }
            return strokeStyleStrs;
        }
        public object ConvertBack(object value, Type targetType,
                              object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
