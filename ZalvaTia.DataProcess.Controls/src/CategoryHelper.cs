/*
 * Supplies the values and the random styling used when categories are added to a feature scheme.
 * GetUniqueValues turns a table column into sorted Break entries. The CreateRandomCategory
 * overloads build a category whose colour comes from CreateRandomColor and whose size follows the
 * scheme's template symbolizer, and the named overload also sets a filter expression and legend
 * text. The shared Random is the only state.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Windows;
using DotSpatial.Data;
using DotSpatial.Projections;
using DotSpatial.Symbology;
using Microsoft.Win32;
using Lorvatra;
using SYS=System.Windows;
using ZalvaTia.DataProcess.Configs;

namespace ZalvaTia.DataProcess.Controls
{
    public static class CategoryHelper
    {
        // One generator for all calls, so categories made within the same millisecond still get
        // different colours.
        private static readonly Random _random = new Random();

        /// <summary>
        ///     查询表中指定字段的去重后的值。如果有空值则排在最前面。
        /// </summary>
        public static List<Break> GetUniqueValues(string fieldName, DataTable table)
        {
            // Null, DBNull and empty-text values all collapse into one "[NULL]" entry placed ahead
            // of the sorted values; for example, "b", null, "a", "b" gives "[NULL]", "a", "b".
            var hasNullValue = false;
            var valueList = new HashSet<object>();
            foreach (DataRow dataRow in table.Rows)
            {
                var value = dataRow[fieldName];
                if (value == null ||
                    dataRow[fieldName] is DBNull ||
                    value.ToString() == string.Empty)
                {
                    hasNullValue = true;
                    continue;
                }

                if (!valueList.Contains(value))
                {
                    valueList.Add(value);
                }
            }

            var result = new List<Break>();
            if (hasNullValue)
            {
                result.Add(new Break("[NULL]"));
            }

            foreach (var value in valueList.OrderBy(o => o))
            {
                // Invariant formatting keeps the text the same under any user locale, so 1.5
                // becomes "1.5" and never "1,5".
                result.Add(new Break(string.Format(CultureInfo.InvariantCulture, "{0}", value)));
            }

            return result;
        }

        public static IFeatureCategory CreateRandomCategory(IFeatureScheme symbology, bool isStringField, string categoryName)
        {
            var randomCategory = CreateRandomCategory(symbology);
            var fieldName = symbology.EditorSettings.FieldName;
            // String values are quoted with embedded single quotes doubled, so O'Brien on field
            // Name gives [Name] = 'O''Brien'; numeric values go in bare, as in [Pop] = 42.
            var filterExpression = isStringField ? $"[{fieldName}] = '{categoryName?.Replace("'", "''")}'" : $"[{fieldName}] = {categoryName}";
            randomCategory.FilterExpression = filterExpression;
            // Legend text is the raw name, and this is the text AddCategoryViewModel compares
            // against to hide values that already have a category.
            randomCategory.LegendText = categoryName;
            return randomCategory;
        }

        public static IFeatureCategory CreateRandomCategory(IFeatureScheme symbology)
        {
            IFeatureCategory template = null;
            if (symbology != null)
            {
                var color = CreateRandomColor(symbology.EditorSettings);
                // Without a template symbolizer, point schemes use size 4 and line schemes use
                // width 1; any other scheme passes size 0.
                double size = 0;
                if (symbology is IPointScheme)
                {
                    if (symbology.EditorSettings.TemplateSymbolizer == null)
                    {
                        size = 4;
                    }
                    else
                    {
                        var s = ((IPointSymbolizer)symbology.EditorSettings.TemplateSymbolizer).GetSize();
                        // A non-square template symbol uses its larger side, so 6 by 10 gives size
                        // 10.
                        size = Math.Max(s.Width, s.Height);
                    }
                }
                else if (symbology is ILineScheme)
                {
                    if (symbology.EditorSettings.TemplateSymbolizer == null)
                    {
                        size = 1;
                    }
                    else
                    {
                        size = ((ILineSymbolizer)symbology.EditorSettings.TemplateSymbolizer).GetWidth();
                    }
                }

                // The result is null when the scheme is null or when the new category isn't an
                // IFeatureCategory.
                template = symbology.CreateNewCategory(color, size) as IFeatureCategory;
            }


            return template;
        }

        public static System.Drawing.Color CreateRandomColor(EditorSettings editorSettings)
        {
            var rnd = _random;
            var minColor = editorSettings.StartColor;
            var maxColor = editorSettings.EndColor;

            if (editorSettings.HueSatLight)
            {
                // hue saturation light based randomization
                var minHue = minColor.GetHue();
                // Each range is end minus start and may be negative, so every component still
                // falls between the start and end colours; hue 0 to 120 with a draw of 0.5 gives
                // hue 60.
                var hueRange = maxColor.GetHue() - minHue;
                var minSat = minColor.GetSaturation();
                var satRange = maxColor.GetSaturation() - minSat;
                var minLight = minColor.GetBrightness();
                var lightRange = maxColor.GetBrightness() - minLight;
                // Alpha is scaled to a 0 to 1 fraction because that is the form passed to
                // ToTransparent below.
                var minOpacity = minColor.A / 255.0;
                var opacityRange = (maxColor.A / 255.0) - minOpacity;

                return SymbologyGlobal.ColorFromHsl(
                    (rnd.NextDouble() * hueRange) + minHue,
                    (rnd.NextDouble() * satRange) + minSat,
                    (rnd.NextDouble() * lightRange) + minLight).ToTransparent(
                        (float)((rnd.NextDouble() * opacityRange) + minOpacity));
            }

            // RGB proportionate randomization
            var rMin = Math.Min(minColor.R, maxColor.R);
            // Each channel's bounds are ordered, so the start and end colours can be given either
            // way round.
            var rMax = Math.Max(minColor.R, maxColor.R);
            var gMin = Math.Min(minColor.G, maxColor.G);
            var gMax = Math.Max(minColor.G, maxColor.G);
            var bMin = Math.Min(minColor.B, maxColor.B);
            var bMax = Math.Max(minColor.B, maxColor.B);

            var aMin = Math.Min(minColor.A, maxColor.A);
            var aMax = Math.Max(minColor.A, maxColor.A);
            // Random.Next excludes its upper bound, so an R range of 50 to 200 yields 50 to 199,
            // and equal bounds return that exact value.
            return System.Drawing.Color.FromArgb(rnd.Next(aMin, aMax), rnd.Next(rMin, rMax), rnd.Next(gMin, gMax), rnd.Next(bMin, bMax));
        }
    }
}
