/*
 * Checks the editing logic behind the field grids, category rows and drawing viewer through the
 * types that fill them. FieldConfigItem and AffectFieldItem wrap field configs and affected
 * fields, parse domain text with FieldDomainCollectionItem, and write changes into the wrapped
 * objects that the layer config saves. CategoryHelper builds unique value lists, value categories
 * with filters and legend texts, random categories and colours, checked against filter counts on a
 * small road table. A CadControl subclass calls the mouse handlers directly to open drawings, zoom
 * and pan, and checks screen-to-world positions within one pixel.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DotSpatial.Data;
using DotSpatial.Symbology;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.GraphicsSystem;
using Teigha.Runtime;
using Xunit;
using ZalvaTia.DataProcess.Configs;
using ZalvaTia.DataProcess.Controls;
using ZalvaTia.DataProcess.Conversions;

namespace Lorvatra.Tests
{
    // The view models and windows of 013 derive from WPF types, which do not load under Mono:
    // these tests go through the items the field and affected-field grids edit.
    public class Part013Tests
    {
        /// <summary>
        /// In domain text each key is a domain name, and its value is null for a leaf or an object
        /// holding child domains, so "road" has the child "highway" and "water" has none.
        /// </summary>
        const string Domains = "{\"road\":{\"highway\":null},\"water\":null}";

        /// <summary>
        /// A fresh two-field baseline, used both to build the saved config and as the one that Open
        /// fills.
        /// </summary>
        static FieldConfigCollection Fields()
        {
            return new FieldConfigCollection { new FieldConfig { Name = "kind", Caption = "kind" }, new FieldConfig { Name = "note", Caption = "note" } };
        }

        [Fact]
        public void FieldRowsEditTheFieldConfigsThatTheLayerConfigSaves()
        {
            var saved = new PointConfig { FieldConfigs = Fields() };
            // The items wrap the FieldConfig objects of saved.FieldConfigs, so edits made through
            // them are what SaveAs writes.
            var items = new FieldConfigItemCollection(saved.FieldConfigs);
            var kind = items[0];
            kind.Text = "类型";
            kind.AnalysisName = "KIND";
            kind.DomainStr = Domains;
            items.IsAnalysable = true;
            // The indexer gives the error for a property name; an empty string means DomainStr was
            // accepted.
            Assert.Equal(string.Empty, kind["DomainStr"]);

            var file = Path.Combine(TestPackage.NewFolder(), "layer.config");
            saved.SaveAs(file);
            var opened = new PointConfig { FieldConfigs = Fields() };
            opened.Open(file);

            Assert.True(opened.FieldConfigs.IsAnalysable);
            // A new item built over the opened field prints DomainStr from the opened domains, and
            // that text must equal what was typed before saving.
            var reopened = new FieldConfigItem(opened.FieldConfigs[0]);
            Assert.Equal(("类型", "KIND", Domains), (reopened.Text, reopened.AnalysisName, reopened.DomainStr));
            Assert.Equal(string.Empty, reopened["DomainStr"]);
            Assert.Equal("highway", reopened.FieldDomainItems[0].Children.Single().Name);
            // The item tree wraps the live domain objects: the child's Parent is the opened
            // config's own "road" domain.
            Assert.Same(opened.FieldConfigs[0].FieldDomains[0], reopened.FieldDomainItems[0].Children[0].FieldDomain.Parent);
        }

        [Fact]
        public void FieldRowsReportABlankCaptionAndDomainTextThatGivesNoDomains()
        {
            // The field starts with one domain, "road", so the later steps show when it is kept
            // and when it is cleared.
            var item = new FieldConfigItem(new FieldConfig { Name = "kind", Caption = "kind", FieldDomains = { new FieldDomain { Name = "road" } } });
            item.Text = "  ";
            // A caption of only spaces counts as blank, and the Text indexer returns an error
            // text.
            Assert.Equal("别名不能为空", item["Text"]);

            // Mistyped text keeps the field's domains; emptied text clears them.
            item.DomainStr = "{road";
            Assert.Equal("错误的字符串", item["DomainStr"]);
            // Text that cannot be parsed empties the item's domain rows but leaves the
            // FieldConfig's domains as they were.
            Assert.Empty(item.FieldDomainItems);
            Assert.Equal("road", item.FieldConfig.FieldDomains.Single().Name);
            item.DomainStr = "";
            Assert.Empty(item.FieldConfig.FieldDomains);

            var number = new FieldConfig { Name = "lanes", FieldType = typeof(int) };
            // For an int field only entries that parse as numbers are kept: "a" is dropped, and
            // "3" is dropped along with its child "b", which is not a number, leaving "2".
            Assert.Equal(new[] { "2" }, FieldDomainCollectionItem.DomainsFromString(number.FieldType, "{\"2\":null,\"a\":null,\"3\":{\"b\":null}}").Select(x => x.Name));
            // Text that parses but yields no domain of the field's type is also reported as an
            // error.
            Assert.Equal("错误的字符串", new FieldConfigItem(number) { DomainStr = "{\"a\":null}" }["DomainStr"]);
        }

        [Fact]
        public void AffectedFieldRowsEditTheAffectFieldNotTheSourceField()
        {
            var fields = Fields();
            var note = fields[1];
            note.FieldDomains.Add(new FieldDomain { Name = "lake" });
            var water = new FieldDomain { Name = "water" };
            // The affected field holds a clone of the "lake" domain of "note", so the two lists
            // can change independently.
            var affectField = new AffectField { FieldName = "note", FieldDomains = { (FieldDomain)note.FieldDomains[0].Clone() } };
            water.AffectFields.Add(affectField);

            // The item is built over both the source field and the affected field; Caption writes
            // to the affected field's Error.
            var item = new AffectFieldItem(note, affectField) { Caption = "水系需注明" };
            item.DomainStr = "{\"lake\":null,\"river\":null}";
            Assert.Equal(("note", "水系需注明"), (item.FieldName, affectField.Error));
            Assert.Equal(new[] { "lake", "river" }, affectField.FieldDomains.Select(x => x.Name));
            // Setting DomainStr replaced the affected field's list with "lake" and "river", while
            // "note" keeps only "lake".
            Assert.Equal(new[] { "lake" }, note.FieldDomains.Select(x => x.Name));

            // Prints "water" to domain text and parses it back as string domains; its affected
            // field survives the round trip with its name, error and both domains.
            var back = FieldDomainCollectionItem.DomainsFromString(typeof(string), FieldDomainCollectionItem.DomainsToString(new[] { water })).Single().AffectFields.Single();
            Assert.Equal(("note", "水系需注明", "lake,river"), (back.FieldName, back.Error, string.Join(",", back.FieldDomains.Select(x => x.Name))));
        }
    }

    // CategoryItem and the symbology view models cannot load under Mono (PreviewItem holds a WPF
    // BitmapImage, BaseViewModel a Window), so the category rows are checked through what fills
    // them: CategoryHelper's values, filters and legend texts, and the counts those filters give.
    public class Part013SymbologyTests
    {
        /// <summary>
        /// Five road rows: an owner with an apostrophe that appears twice, a DBNull owner, an empty
        /// owner, and lane counts 2, 10, 2, 1 and 4.
        /// </summary>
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
            // The five owners give three entries: one "[NULL]" first, then the names, with no
            // separate entry for the empty string and "O'Brien" once. Because "city" comes before
            // "O'Brien", the order is not by character code.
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
            // true asks for a quoted text value: the apostrophe is doubled inside the filter,
            // while the legend keeps the plain value.
            var owner = CategoryHelper.CreateRandomCategory(scheme, true, "O'Brien");
            Assert.Equal(("[owner] = 'O''Brien'", "O'Brien"), (owner.FilterExpression, owner.LegendText));
            // [0] is the count for the only filter passed; rows one and five match "O'Brien".
            Assert.Equal(2, roads.GetCounts(new[] { owner.FilterExpression }, null, scheme.EditorSettings.MaxSampleCount)[0]);

            scheme.EditorSettings.FieldName = "lanes";
            // false leaves the value unquoted, giving a numeric comparison that matches rows one
            // and three.
            var lanes = CategoryHelper.CreateRandomCategory(scheme, false, "2");
            Assert.Equal(("[lanes] = 2", "2"), (lanes.FilterExpression, lanes.LegendText));
            Assert.Equal(2, roads.GetCounts(new[] { lanes.FilterExpression }, null, scheme.EditorSettings.MaxSampleCount)[0]);
        }

        [Fact]
        public void ARandomCategoryTakesItsSizeFromTheTemplateSymbolizer()
        {
            // A null scheme gives no category.
            Assert.Null(CategoryHelper.CreateRandomCategory(null));

            var points = new PointScheme();
            var template = new PointSymbolizer();
            template.Symbols.Add(new SimpleSymbol { Size = new Size2D(3, 7) });
            points.EditorSettings.TemplateSymbolizer = template;
            var size = ((IPointSymbolizer)CategoryHelper.CreateRandomCategory(points).Symbolizer).GetSize();
            // The 3 x 7 template symbol gives a square 7 x 7 size.
            Assert.Equal((7.0, 7.0), (size.Width, size.Height));

            var lines = new LineScheme();
            var line = new LineSymbolizer();
            line.SetWidth(2.5);
            lines.EditorSettings.TemplateSymbolizer = line;
            Assert.Equal(2.5, ((ILineSymbolizer)CategoryHelper.CreateRandomCategory(lines).Symbolizer).GetWidth());
            // Without a template a line category is 1 wide.
            Assert.Equal(1.0, ((ILineSymbolizer)CategoryHelper.CreateRandomCategory(new LineScheme()).Symbolizer).GetWidth());
        }

        [Fact]
        public void RandomColoursStayInTheEditorSettingsRange()
        {
            var settings = new FeatureEditorSettings
            {
                StartColor = Color.FromArgb(255, 50, 20, 30),
                EndColor = Color.FromArgb(255, 10, 20, 90),
            };
            // Each channel falls between its start and end values in either order: red from 50
            // down to 10 and blue from 30 up to 90. Alpha and green are equal at both ends, so
            // they stay 255 and 20.
            var rgb = CategoryHelper.CreateRandomColor(settings);
            Assert.InRange(rgb.R, 10, 50);
            Assert.InRange(rgb.B, 30, 90);
            Assert.Equal((255, 20), (rgb.A, rgb.G));

            // With HueSatLight the colour is picked by hue, saturation and lightness. Between pure
            // red and pure green the hue runs from 0 to 120, with half a degree allowed for
            // rounding, and blue stays 0.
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
            // The conversion builds both a config and a layer for the feature set.
            var conversion = new FeatureConversion(wells);
            // These three checks show that the config and the layer hold the same objects, so
            // edits made on the layer are what the config saves.
            Assert.Same(conversion.Config.Symbology, conversion.Layer.Symbology);
            Assert.Same(conversion.Config.Symbolizer, conversion.Layer.Symbolizer);
            Assert.Same(conversion.Config.MapLabelLayer, conversion.Layer.LabelLayer);
            // The label layer leads back to a feature layer over the same data, so its "name"
            // column can be reached from the label layer.
            Assert.Contains("name", conversion.Layer.LabelLayer.FeatureLayer.DataSet.GetColumns().Select(x => x.ColumnName));
        }
    }

    public class Part013CadControlTests
    {
        /// <summary>
        /// Exposes the control's protected mouse handlers so a test can send a drag or a wheel
        /// without a real mouse.
        /// </summary>
        class MouseCadControl : CadControl
        {
            /// <summary>
            /// One press, one move to the end point and one release, all with the same button.
            /// </summary>
            public void Drag(MouseButtons button, int x0, int y0, int x1, int y1)
            {
                OnMouseDown(new MouseEventArgs(button, 1, x0, y0, 0));
                OnMouseMove(new MouseEventArgs(button, 0, x1, y1, 0));
                OnMouseUp(new MouseEventArgs(button, 1, x1, y1, 0));
            }

            /// <summary>
            /// No button is held; delta is the wheel amount, and 120 is one notch.
            /// </summary>
            public void Wheel(int x, int y, int delta) => OnMouseWheel(new MouseEventArgs(MouseButtons.None, 0, x, y, delta));
        }

        // CadControl works in whole pixels, so a point may be off by up to one pixel.
        static void Near(double x, double y, Point3d point, double unitsPerPixel)
        {
            Assert.InRange(point.X, x - unitsPerPixel, x + unitsPerPixel);
            Assert.InRange(point.Y, y - unitsPerPixel, y + unitsPerPixel);
        }

        [Fact]
        public void TheViewerOpensDrawingsOneAfterTheOtherAndZoomsAndPans()
        {
            string folder = TestPackage.NewFolder();
            string plan = Path.Combine(folder, "plan.dwg"), site = Path.Combine(folder, "site.dwg"), notes = Path.Combine(folder, "notes.dwg");
            // Two files with different header bytes and one plain text file, all with the .dwg
            // extension, are opened in turn.
            File.WriteAllBytes(plan, System.Text.Encoding.ASCII.GetBytes("AC1015\0\0\0\0\0\0"));
            File.WriteAllBytes(site, System.Text.Encoding.ASCII.GetBytes("AC1018\0\0\0\0\0\0"));
            File.WriteAllText(notes, "not a drawing");
            // The services object is created first, so the using blocks dispose of it after the
            // control and the form.
            using (new Teigha.Runtime.Services())
            using (var form = new Form())
            using (var control = new MouseCadControl { Width = 192, Height = 144 })
            {
                form.Controls.Add(control);
                form.Show();
                control.OpenDwg(plan);
                // Keeps the first database to check that opening the second one releases it.
                var first = control.Database;
                control.OpenDwg(site);
                Assert.Equal(site, control.Database.Filename);
                // The drawing that the second one replaces is released.
                Assert.True(first.IsDisposed);

                // The text file is refused with a message; WPF's message box cannot load under
                // Mono, so the refusal comes out as PresentationFramework not found.
                Assert.Contains("PresentationFramework", Assert.Throws<FileNotFoundException>(() => control.OpenDwg(notes)).Message);
                // After the refusal the viewer still shows the second drawing.
                Assert.Equal(site, control.Database.Filename);
                // Kept so that the last step can check Close disposes of it.
                var database = control.Database;

                // The empty drawing's limits, 12 x 9, fill the 192 x 144 panel: 1/16 unit a pixel.
                control.ZoomToExtent();
                // Pixel (0,0) is the top-left corner, so it maps to x 0 and the top y of 9; the
                // centre pixel (96,72) maps to (6, 4.5).
                Near(0, 9, control.PixelToWorld(0, 0), 0.0625);
                Near(6, 4.5, control.PixelToWorld(96, 72), 0.0625);
                // ScaleFactor is units per pixel times 96 divided by 0.0254: 0.0625 × 96 / 0.0254
                // ≈ 236.2, checked to within one percent.
                Assert.InRange(control.ScaleFactor / (0.0625 * 96 / 0.0254), 0.99, 1.01);

                // Halving units per pixel to 0.03125 keeps the centre at (6, 4.5), so the top-left
                // becomes x = 6 − 96 × 0.03125 = 3 and y = 4.5 + 72 × 0.03125 = 6.75.
                control.ScaleFactor = 0.03125 * 96 / 0.0254;
                Near(3, 6.75, control.PixelToWorld(0, 0), 0.03125);

                // A wheel notch zooms in about the cursor: the point under it stays.
                control.Wheel(40, 30, 120);
                // Before the notch, pixel (40,30) lay at 3 + 1.25 = 4.25 and 6.75 − 0.9375 =
                // 5.8125, and it must still lie there afterwards.
                Near(3 + 40 * 0.03125, 6.75 - 30 * 0.03125, control.PixelToWorld(40, 30), 0.03125);
                // One notch takes units per pixel from 0.03125 to 0.025, a factor of 0.8.
                Assert.InRange(control.ScaleFactor / (0.025 * 96 / 0.0254), 0.99, 1.01);

                // Dragging moves the drawing with the mouse, in Pan mode and with the middle button.
                Point3d before = control.PixelToWorld(100, 75);
                control.MapOption = MapOptions.Pan;
                control.Drag(MouseButtons.Left, 100, 75, 110, 70);
                // After a drag 10 pixels right and 5 up, that point sits under the release pixel,
                // within one pixel at 0.025 units.
                Near(before.X, before.Y, control.PixelToWorld(110, 70), 0.025);
                control.MapOption = MapOptions.None;
                // With no map option the middle button still pans; dragging back puts the point
                // under (100,75) again, and the option is left unchanged.
                control.Drag(MouseButtons.Middle, 110, 70, 100, 75);
                Near(before.X, before.Y, control.PixelToWorld(100, 75), 0.025);
                Assert.Equal(MapOptions.None, control.MapOption);

                control.Close();
                // Close released the drawing that was open.
                Assert.True(database.IsDisposed);
            }
        }
    }
}
