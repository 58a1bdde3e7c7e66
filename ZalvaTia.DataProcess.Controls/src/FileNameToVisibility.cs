/*
 * Turns a file path into a WPF Visibility, with the converter parameter naming which option group
 * is asking. Only the extension counts: .shp is visible for 常规, 标注 and 符号, while .img, .jpg, .tif
 * and .dwg are visible only for 常规, and every other case stays Collapsed. ConvertBack returns
 * null.
 */
using System;
using System.Windows.Data;
using System.Windows;

namespace ZalvaTia.DataProcess.Controls
{
    /// <summary>
    /// 保存的类型 转换为控件显示
    /// </summary>
    public class FileNameToVisibility : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // GetExtension keeps the dot, so "roads.SHP" gives ".SHP", which ToLower then matches
            // to ".shp"; a path with no extension gives an empty string and falls to default.
            string extension = System.IO.Path.GetExtension(value.ToString());
            Visibility target = Visibility.Collapsed;
            //常规 标注符号
            string type = parameter.ToString();
            switch (extension.ToLower())
            {
                case ".shp":
                    switch (type)
                    {
                        case "常规":
                            target = Visibility.Visible;
                            break;
                        case "标注":
                            target = Visibility.Visible;
                            break;
                        case "符号":
                            target = Visibility.Visible;
                            break;
                    }
                    break;
                case ".img":
                case ".jpg":
                case ".tif":
                case ".dwg":
                    if (type == "常规")
                    {
                        target = Visibility.Visible;
                    }
                    break;
                default:
                    break;
            }

            return target;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
