/*
 * Decides whether a panel is visible for a file type, with the panel named by the converter
 * parameter. Any combination not matched below stays Collapsed. The conversion is one-way:
 * ConvertBack returns null.
 */
using ZalvaTia.DataProcess.Conversions;
using System;
using System.Windows;
using System.Windows.Data;

namespace Brilazo.ZalvaTia.Conversion.Windows
{
    public class FileTypeToVisibility : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            FileType? source = (FileType)value;
            Visibility result = Visibility.Collapsed;
            // The parameter must be set, because its text is matched against the panel labels
            // below.
            string part = parameter.ToString();
            if (source.HasValue)
                switch (source.Value)
                {
                    // Annotation and Dxf show only the "常规" panel. For example, Dxf with "标注"
                    // stays Collapsed.
                    case FileType.Annotation:
                    case FileType.Dxf:
                        if (part == "常规")
                            result = Visibility.Visible;
                        break;
                    // Xml shows the "常规", "标注" and "符号" panels. Any other parameter text stays
                    // Collapsed.
                    case FileType.Xml:
                        switch (part)
                        {
                            case "常规":
                            case "标注":
                                result = Visibility.Visible;
                                break;
                            case "符号":
                                result = Visibility.Visible;
                                break;
                        }
                        break;
                    default:
                        break;
                }
            return result;
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
