/*
 * A WPF value converter that makes an element Visible only when the bound FeatureType matches the
 * converter parameter's text, which is "Point", "Line" or "Polygon"; any other type or mismatch
 * gives Collapsed. For example, a Line feature with parameter "Line" is Visible, but with "Point"
 * it is Collapsed. ConvertBack always returns null.
 */
namespace ZalvaTia.DataProcess.Controls
{
    #region using
    using System;
    using System.Drawing.Drawing2D;
    using System.Globalization;
    using System.Windows.Data;
    using DotSpatial.Data;
    using System.Windows;

    #endregion

    /// <summary>
    /// FeatureTypeToVisibility helper class
    /// </summary>
    public class FeatureTypeToVisibility : IValueConverter
    {
        #region IValueConverter 成员

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The unboxing cast runs first, so a null or non-FeatureType value throws here.
            FeatureType? featureType = ((FeatureType)value);

            Visibility visibility = Visibility.Collapsed;
            // The parameter must be set: a null parameter throws on ToString, and the comparisons
            // below are exact and case-sensitive.
            var param = parameter.ToString();
            if (featureType.HasValue)
            {
                switch (featureType)
                {
                    case FeatureType.Point:
                        if (param == "Point") { visibility = Visibility.Visible; }
                        break;
                    case FeatureType.Line:
                        if (param == "Line") { visibility = Visibility.Visible; }
                        break;
                    case FeatureType.Polygon:
                        if (param == "Polygon") { visibility = Visibility.Visible; }
                        break;
                }
            }
            return visibility;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }

        #endregion
    }
}
