// Stand-in for DotSpatial.Symbology's scheme editing (DotSpatial is not served): adding, removing
// and inserting categories, a new category in a given colour, and the categories a scheme builds
// from a data table by its editor settings: one per distinct value of the field (UniqueValues) or
// NumBreaks ranges of a numeric field (Quantities, equal interval or equal frequency), coloured
// along the settings' colour range.
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;

namespace DotSpatial.Symbology
{
    public interface ICategory
    {
    }

    public partial interface IFeatureCategory : ICategory
    {
    }

    public partial interface IFeatureScheme : IDescriptor, ICloneable
    {
        int NumCategories { get; }
        void CreateCategories(DataTable table);
        void AddCategory(ICategory category);
        void RemoveCategory(ICategory category);
        void InsertCategory(int index, ICategory category);
        void ClearCategories();
        ICategory CreateNewCategory(Color fillColor, double size);
    }

    public abstract partial class FeatureScheme<TCategory>
    {
        public int NumCategories
        {
            get { return Categories.Count; }
        }

        public void AddCategory(ICategory category)
        {
            AddCategory((TCategory)category);
        }

        public void RemoveCategory(ICategory category)
        {
            Categories.Remove((TCategory)category);
        }

        public void InsertCategory(int index, ICategory category)
        {
            Categories.Insert(index, (TCategory)category);
        }

        public abstract ICategory CreateNewCategory(Color fillColor, double size);

        public void CreateCategories(DataTable table)
        {
            ClearCategories();
            var fieldName = EditorSettings.FieldName;
            if (string.IsNullOrEmpty(fieldName) || table == null || !table.Columns.Contains(fieldName)) return;
            var column = table.Columns[fieldName];
            var values = table.Rows.Cast<DataRow>().Select(r => r[column]).Where(v => v != null && !(v is DBNull) && v.ToString() != string.Empty).ToList();
            var filters = new List<string>();
            var legends = new List<string>();
            switch (EditorSettings.ClassificationType)
            {
                case ClassificationType.UniqueValues:
                    foreach (var value in values.Distinct().OrderBy(v => v))
                    {
                        var text = Convert.ToString(value, CultureInfo.InvariantCulture);
                        filters.Add(column.DataType == typeof(string) ? $"[{fieldName}] = '{text.Replace("'", "''")}'" : $"[{fieldName}] = {text}");
                        legends.Add(text);
                    }
                    break;
                case ClassificationType.Quantities:
                    var numbers = values.Select(v => Convert.ToDouble(v, CultureInfo.InvariantCulture)).OrderBy(v => v).ToList();
                    if (numbers.Count == 0) return;
                    var breaks = GetBreaks(numbers);
                    var lower = numbers[0];
                    for (int i = 0; i < breaks.Count; i++)
                    {
                        var upper = i == breaks.Count - 1 ? numbers[numbers.Count - 1] : breaks[i];
                        var low = i == 0 ? null : Format(breaks[i - 1]);
                        var high = i == breaks.Count - 1 ? null : Format(breaks[i]);
                        filters.Add(low == null && high == null ? string.Empty
                            : low == null ? $"[{fieldName}] <= {high}"
                            : high == null ? $"[{fieldName}] > {low}"
                            : $"[{fieldName}] > {low} AND [{fieldName}] <= {high}");
                        legends.Add($"{Format(lower)} - {Format(upper)}");
                        lower = upper;
                    }
                    break;
            }
            for (int i = 0; i < filters.Count; i++)
            {
                var category = (IFeatureCategory)CreateNewCategory(RampColor(i, filters.Count), 0);
                category.FilterExpression = filters[i];
                category.LegendText = legends[i];
                AddCategory(category);
            }
        }

        private List<double> GetBreaks(List<double> sorted)
        {
            var count = Math.Max(1, EditorSettings.NumBreaks);
            var breaks = new List<double>();
            for (int i = 1; i < count; i++)
            {
                double value = EditorSettings.IntervalMethod == IntervalMethod.EqualFrequency
                    ? sorted[Math.Min(sorted.Count - 1, (int)Math.Ceiling(i * sorted.Count / (double)count) - 1)]
                    : sorted[0] + (i * (sorted[sorted.Count - 1] - sorted[0]) / count);
                if (EditorSettings.IntervalSnapMethod == IntervalSnapMethod.SignificantFigures && value != 0)
                {
                    // This stub snaps only by SignificantFigures, and always to three significant
                    // figures: 12345 gives a scale of 10^(4-2) = 100 and snaps to 12300.
                    // DotSpatial takes the digit count from the editor settings'
                    // IntervalRoundingDigits and also applies its other snap methods.
                    var scale = Math.Pow(10, Math.Floor(Math.Log10(Math.Abs(value))) - 2);
                    value = Math.Round(value / scale) * scale;
                }
                if (value < sorted[sorted.Count - 1] && (breaks.Count == 0 || value > breaks[breaks.Count - 1])) breaks.Add(value);
            }
            breaks.Add(sorted[sorted.Count - 1]);
            return breaks;
        }

        private static string Format(double value)
        {
            return value.ToString("R", CultureInfo.InvariantCulture);
        }

        private Color RampColor(int index, int count)
        {
            var start = EditorSettings.StartColor;
            var end = EditorSettings.EndColor;
            var t = count > 1 ? index / (double)(count - 1) : 0;
            return Color.FromArgb(
                (int)Math.Round(start.A + ((end.A - start.A) * t)),
                (int)Math.Round(start.R + ((end.R - start.R) * t)),
                (int)Math.Round(start.G + ((end.G - start.G) * t)),
                (int)Math.Round(start.B + ((end.B - start.B) * t)));
        }
    }

    public partial class PointScheme
    {
        public override ICategory CreateNewCategory(Color fillColor, double size)
        {
            var symbolizer = EditorSettings.TemplateSymbolizer is IPointSymbolizer template ? (IPointSymbolizer)template.Clone() : new PointSymbolizer();
            if (symbolizer.Symbols.Count == 0) symbolizer.Symbols.Add(new SimpleSymbol());
            symbolizer.SetFillColor(fillColor);
            if (size > 0) symbolizer.SetSize(new Size2D(size, size));
            return new PointCategory { Symbolizer = symbolizer };
        }
    }

    public partial class LineScheme
    {
        public override ICategory CreateNewCategory(Color fillColor, double size)
        {
            var symbolizer = EditorSettings.TemplateSymbolizer is ILineSymbolizer template ? (ILineSymbolizer)template.Clone() : new LineSymbolizer();
            symbolizer.SetFillColor(fillColor);
            if (size > 0) symbolizer.SetWidth(size);
            return new LineCategory { Symbolizer = symbolizer };
        }
    }

    public partial class PolygonScheme
    {
        public override ICategory CreateNewCategory(Color fillColor, double size)
        {
            var symbolizer = EditorSettings.TemplateSymbolizer is IPolygonSymbolizer template ? (IPolygonSymbolizer)template.Clone() : new PolygonSymbolizer();
            symbolizer.SetFillColor(fillColor);
            return new PolygonCategory { Symbolizer = symbolizer };
        }
    }
}
