/*
 * Converts one PointShape to its display label and back, pairing eight shapes with eight labels in
 * both directions. A shape without a case becomes an empty string, and any text without a case
 * becomes Undefined.
 */
using DotSpatial.Symbology;
using System;
using System.Windows.Data;

namespace Brilazo.ZalvaTia.Configuration.Windows
{
    public class PointShapeToString : IValueConverter
    {
        public object Convert(object value, Type targetType,
                              object parameter, System.Globalization.CultureInfo culture)
        {
            // The value is unboxed, so anything that is not a PointShape throws here.
            PointShape pointShape = (PointShape)value;
            string str = string.Empty;
            // A shape outside these eight cases leaves str as string.Empty.
            switch (pointShape)
            {
                case PointShape.Diamond:
                    str = "菱形";
                    break;
                case PointShape.Ellipse:
                    str = "椭圆";
                    break;
                case PointShape.Hexagon:
                    str = "六边形";
                    break;
                case PointShape.Pentagon:
                    str = "五边形";
                    break;
                case PointShape.Rectangle:
                    str = "矩形";
                    break;
                case PointShape.Star:
                    str = "星星";
                    break;
                case PointShape.Triangle:
                    str = "三角形";
                    break;
                case PointShape.Undefined:
                    str = "未知";
                    break;
            }
            return str;
        }
        public object ConvertBack(object value, Type targetType,
                              object parameter, System.Globalization.CultureInfo culture)
        {
            // ToString is called on value, so value must be non-null.
            string str = value.ToString();
            // Undefined is the starting value, so only an exact label match changes the result.
            PointShape pointShape = PointShape.Undefined;
            switch (str)
            {
                case "菱形":
                    pointShape = PointShape.Diamond;
                    break;
                    case "椭圆":
                    pointShape = PointShape.Ellipse;
                    break;
                    case "六边形":
                    pointShape = PointShape.Hexagon;
                    break;
                    case "五边形":
                    pointShape = PointShape.Pentagon;
                    break;
                    case "矩形":
                    pointShape = PointShape.Rectangle;
                    break;
                    case "星星":
                    pointShape = PointShape.Star;
                    break;
                    case "三角形":
                    pointShape = PointShape.Triangle;
                    break;
                    // The "未知" label and any unmatched text both map to Undefined. For example,
                    // the empty string Convert returns for an unlisted shape comes back as
                    // Undefined, not as the original shape.
                    case "未知":
                    default:
                    pointShape = PointShape.Undefined;
                    break;
            }
            return pointShape;
        }
    }
}
