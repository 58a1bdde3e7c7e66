/*
 * Converts between a scheme's ClassificationType and a boolean for one option among several, where
 * each binding passes its option name as the converter parameter. Convert yields true only for the
 * option that matches the current type, and ConvertBack turns a checked option into its type.
 */
using DotSpatial.Symbology;
using System;
using System.Globalization;
using System.Windows.Data;

namespace ZalvaTia.DataProcess.Controls
{
    public class ClassificationTypeToBool : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The bound value has to be a ClassificationType, or the cast throws.
            ClassificationType classificationType = (ClassificationType)value;
            bool result = false;
            // The parameter is compared with the enum names "Custom", "Quantities" and
            // "UniqueValues"; any other text, or any other type value, yields false.
            string s = parameter.ToString();
            switch (classificationType)
            {
                case ClassificationType.Custom:
                    if (s == "Custom")
                    {
                        result = true;
                    }
                    break;
                case ClassificationType.Quantities:
                    if (s == "Quantities")
                    {
                        result = true;
                    }
                    break;
                case ClassificationType.UniqueValues:
                    if (s == "UniqueValues")
                    {
                        result = true;
                    }
                    break;
                default:
                    break;
            }
            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Unchecking writes nothing, so only the newly checked option writes back to the source.
            if (!((bool)value))
            {
                return Binding.DoNothing;
            }
            // A checked option with an unrecognised parameter falls back to Custom.
            ClassificationType classificationType = ClassificationType.Custom;
            string s = parameter.ToString();
            switch (s)
            {
                case "Custom":
                    classificationType = ClassificationType.Custom;
                    break;
                case "Quantities":
                    classificationType = ClassificationType.Quantities;
                    break;
                case "UniqueValues":
                    classificationType = ClassificationType.UniqueValues;
                    break;
                default:
                    break;
            }
            return classificationType;
        }
    }
}
