/*
 * Turns a List of PointShape values into display labels, keeping their order, for binding a list
 * of choices. It uses the same labels as PointShapeToString, so a label picked from this list
 * converts back to its shape through that converter. The conversion is one-way: ConvertBack
 * returns null.
 */
using DotSpatial.Symbology;
using System;
using System.Collections.Generic;
using System.Windows.Data;

namespace Brilazo.ZalvaTia.Configuration.Windows
{
    public class PointShapesToListString : IValueConverter
    {
        public object Convert(object value, Type targetType,
                              object parameter, System.Globalization.CultureInfo culture)
        {
            // The value must be exactly a List of PointShape, or the cast throws. A null value
            // makes the foreach throw.
            List<PointShape> pointShapeList = (List<PointShape>)value;
            List<string> pointShapeListString = new List<string>();
            foreach (PointShape pointShape in pointShapeList)
            {
                // A shape with no case adds nothing. The output can then be shorter than the
                // input, and its indexes stop lining up with it.
                switch (pointShape)
                {
                    case PointShape.Diamond:
                        pointShapeListString.Add("菱形");
                        break;
                    case PointShape.Ellipse:
                        pointShapeListString.Add("椭圆");
                        break;
                    case PointShape.Hexagon:
                        pointShapeListString.Add("六边形");
                        break;
                    case PointShape.Pentagon:
                        pointShapeListString.Add("五边形");
                        break;
                    case PointShape.Rectangle:
                        pointShapeListString.Add("矩形");
                        break;
                    case PointShape.Star:
                        pointShapeListString.Add("星星");
                        break;
                    case PointShape.Triangle:
                        pointShapeListString.Add("三角形");
                        break;
                    case PointShape.Undefined:
                        pointShapeListString.Add("未知");
                        break;
                }
            }
            return pointShapeListString;
        }
        public object ConvertBack(object value, Type targetType,
                              object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
