using System;
using System.Data;
using System.Drawing;
using System.Linq;
using DotSpatial.Data;
using DotSpatial.Symbology;
using Xunit;
using ZalvaTia.DataProcess.Controls;
using ZalvaTia.DataProcess.Conversions;

namespace Lorvatra.Tests
{
    // CategoryItem and the symbology view models cannot load under Mono (PreviewItem holds a WPF
    // BitmapImage, BaseViewModel a Window), so the category rows are checked through what fills
    // them: CategoryHelper's values, filters and legend texts, and the counts those filters give.
    public class Part013SymbologyTests
    {
        static FeatureSet Roads()
        {
            var roads = new FeatureSet(FeatureType.Line);
            roads.DataTable.Columns.Add("owner", typeof(string));
            roads.DataTable.Columns.Add("lanes", typeof(int));
            foreach (var (owner, lanes) in new (object, object)[] { ("O'Brien", 2), ("city", 10), (DBNull.Value, 2), ("", 1), ("O'Brien", 4) })
            {
                roads.DataTable.Rows.Add(owner, lanes);
            }
            return roads;
        }

        [Fact]
        public void UniqueValuesPutOneNullEntryFirstThenTheSortedValues()
        {
            var table = Roads().DataTable;
            Assert.Equal(new[] { "[NULL]", "city", "O'Brien" }, CategoryHelper.GetUniqueValues("owner", table).Select(x => x.Name));
            // Numbers sort as numbers, not as text.
            Assert.Equal(new[] { "1", "2", "4", "10" }, CategoryHelper.GetUniqueValues("lanes", table).Select(x => x.Name));
        }

        [Fact]
        public void AValueCategoryFiltersTheRowsOfItsValueAndShowsTheValue()
        {
            var roads = Roads();
            var scheme = new LineScheme();
            scheme.EditorSettings.FieldName = "owner";
            var owner = CategoryHelper.CreateRadomCategory(scheme, true, "O'Brien");
            Assert.Equal(("[owner] = 'O''Brien'", "O'Brien"), (owner.FilterExpression, owner.LegendText));
            Assert.Equal(2, roads.GetCounts(new[] { owner.FilterExpression }, null, scheme.EditorSettings.MaxSampleCount)[0]);

            scheme.EditorSettings.FieldName = "lanes";
            var lanes = CategoryHelper.CreateRadomCategory(scheme, false, "2");
            Assert.Equal(("[lanes] = 2", "2"), (lanes.FilterExpression, lanes.LegendText));
            Assert.Equal(2, roads.GetCounts(new[] { lanes.FilterExpression }, null, scheme.EditorSettings.MaxSampleCount)[0]);
        }

        [Fact]
        public void ARandomCategoryTakesItsSizeFromTheTemplateSymbolizer()
        {
            Assert.Null(CategoryHelper.CreateRadomCategory(null));

            var points = new PointScheme();
            var template = new PointSymbolizer();
            template.Symbols.Add(new SimpleSymbol { Size = new Size2D(3, 7) });
            points.EditorSettings.TemplateSymbolizer = template;
            var size = ((IPointSymbolizer)CategoryHelper.CreateRadomCategory(points).Symbolizer).GetSize();
            Assert.Equal((7.0, 7.0), (size.Width, size.Height));

            var lines = new LineScheme();
            var line = new LineSymbolizer();
            line.SetWidth(2.5);
            lines.EditorSettings.TemplateSymbolizer = line;
            Assert.Equal(2.5, ((ILineSymbolizer)CategoryHelper.CreateRadomCategory(lines).Symbolizer).GetWidth());
            // Without a template a line category is 1 wide.
            Assert.Equal(1.0, ((ILineSymbolizer)CategoryHelper.CreateRadomCategory(new LineScheme()).Symbolizer).GetWidth());
        }

        [Fact]
        public void RandomColoursStayInTheEditorSettingsRange()
        {
            var settings = new FeatureEditorSettings
            {
                StartColor = Color.FromArgb(255, 50, 20, 30),
                EndColor = Color.FromArgb(255, 10, 20, 90),
            };
            var rgb = CategoryHelper.CreateRandomColor(settings);
            Assert.InRange(rgb.R, 10, 50);
            Assert.InRange(rgb.B, 30, 90);
            Assert.Equal((255, 20), (rgb.A, rgb.G));

            settings.HueSatLight = true;
            settings.StartColor = Color.FromArgb(255, 255, 0, 0);
            settings.EndColor = Color.FromArgb(255, 0, 255, 0);
            var hsl = CategoryHelper.CreateRandomColor(settings);
            Assert.InRange(hsl.GetHue(), 0f, 120.5f);
            Assert.Equal(0, hsl.B);
            Assert.Equal(255, hsl.A);
        }

        [Fact]
        public void AnOpenedFileDrawsAndLabelsWithTheSchemeAndLabelLayerOfItsConfig()
        {
            // The layer panel's symbol and label editors work on the layer; the config saves and
            // opens the same scheme and label layer.
            var wells = new FeatureSet(FeatureType.Point);
            wells.DataTable.Columns.Add("name", typeof(string));
            var conversion = new FeatureConversion(wells);
            Assert.Same(conversion.Config.Symbology, conversion.Layer.Symbology);
            Assert.Same(conversion.Config.Symbolizer, conversion.Layer.Symbolizer);
            Assert.Same(conversion.Config.MapLabelLayer, conversion.Layer.LabelLayer);
            Assert.Contains("name", conversion.Layer.LabelLayer.FeatureLayer.DataSet.GetColumns().Select(x => x.ColumnName));
        }
    }
}
