/*
 * Round-trips layer configurations through their saved files and checks what comes back. Point,
 * line, polygon and image configs are saved with SaveAs and read with Open into fresh instances.
 * The tests then compare symbology, label settings, flags, paths and field settings with their
 * domain trees. Fill sets the values, SaveAndOpen writes and reads them, and AssertReadBack checks
 * them along with the change events raised during Open. Other tests edit the saved SQLite rows
 * directly, check the rules linking IsFTS, IsByte and IsEditable, look up a projection beside a
 * layer file, and round-trip a scheme through SymbologyHelper.
 */
using System.Data.SQLite;
using System.Drawing;
using System.IO;
using System.Linq;
using DotSpatial.Data;
using DotSpatial.Symbology;
using Xunit;
using ZalvaTia.DataProcess.Configs;

namespace Lorvatra.Tests
{
    public class Part012Tests
    {
        /// <summary>
        /// Builds the two fields "kind" and "note". With domains, the collection is marked
        /// analysable and "kind" gets a new caption, an analysis name and two domains: "road" with
        /// child "highway", and "water", whose affected field on "note" allows "lake" and carries
        /// an error text. Without domains, it is the bare baseline that Open fills in.
        /// </summary>
        static FieldConfigCollection Fields(bool withDomains)
        {
            var fields = new FieldConfigCollection();
            var kind = new FieldConfig { Name = "kind", Caption = "kind" };
            fields.Add(kind);
            fields.Add(new FieldConfig { Name = "note", Caption = "note" });
            if (withDomains)
            {
                fields.IsAnalysable = true;
                // kind was already added, so changing its caption here changes the entry the
                // collection holds.
                kind.Caption = "类型";
                kind.AnalysisName = "KIND";
                var road = new FieldDomain { Name = "road" };
                road.Children.Add(new FieldDomain { Name = "highway" });
                var water = new FieldDomain { Name = "water" };
                var affect = new AffectField { FieldName = "note", Error = "水系需注明" };
                affect.FieldDomains.Add(new FieldDomain { Name = "lake" });
                water.AffectFields.Add(affect);
                kind.FieldDomains.Add(road);
                kind.FieldDomains.Add(water);
            }
            return fields;
        }

        /// <summary>
        /// Saves into a new folder and opens the file into a separate instance, returning it with
        /// its own type. The path is passed out so a test can edit the saved rows before opening
        /// again.
        /// </summary>
        static T SaveAndOpen<T>(FeatureConfig saved, T opened, out string file) where T : FeatureConfig
        {
            file = Path.Combine(TestPackage.NewFolder(), "layer.config");
            saved.SaveAs(file);
            opened.Open(file);
            return opened;
        }

        /// <summary>
        /// The category is the object the caller already put into the scheme, so setting its legend
        /// text and filter here changes the symbology that gets saved.
        /// </summary>
        static void Fill(FeatureConfig config, IFeatureCategory category)
        {
            category.LegendText = "roads";
            category.FilterExpression = "[kind] = 'road'";
            config.FieldConfigs = Fields(true);
            config.IsFTS = true;
            config.MaxLevel = 18;
            config.increment = 0.5;
            config.LayerPath = "/data/roads.shp";
            config.UseFastMode = true;
            config.EditorSettings.FieldName = "kind";
            config.MapLabelLayer.Symbolizer.FontSize = 14;
        }

        /// <summary>
        /// Checks one config after Open. symbologyEvents and labelEvents count SymbologyChanged and
        /// MapLabelLayerChanged raised during Open, and exactly one of each is expected.
        /// </summary>
        static void AssertReadBack(FeatureConfig config, int symbologyEvents, int labelEvents)
        {
            Assert.Equal((1, 1), (symbologyEvents, labelEvents));
            var category = config.Symbology.GetCategories().Single();
            Assert.Equal(("roads", "[kind] = 'road'"), (category.LegendText, category.FilterExpression));
            Assert.Equal("kind", config.EditorSettings.FieldName);
            Assert.Equal(14, config.MapLabelLayer.Symbolizer.FontSize);
            // Fill never sets IsByte; it reads back true because IsFTS turns it on, as the flag
            // test below shows.
            Assert.Equal((true, true, false), (config.IsFTS, config.IsByte, config.IsEditable));
            Assert.Equal((18, 0.5, "/data/roads.shp", true), (config.MaxLevel, config.increment, config.LayerPath, config.UseFastMode));

            Assert.True(config.FieldConfigs.IsAnalysable);
            var kind = config.FieldConfigs.Single(x => x.Name == "kind");
            Assert.Equal(("类型", "KIND"), (kind.Caption, kind.AnalysisName));
            Assert.Equal(new[] { "road", "water" }, kind.FieldDomains.Select(x => x.Name));
            var highway = kind.FieldDomains[0].Children.Single();
            Assert.Equal("highway", highway.Name);
            // Parent must be the very object of the opened "road" domain, so Open rebuilds the
            // parent links and not only the names.
            Assert.Same(kind.FieldDomains[0], highway.Parent);
            var affect = kind.FieldDomains[1].AffectFields.Single();
            Assert.Equal(("note", "水系需注明", "lake"), (affect.FieldName, affect.Error, affect.FieldDomains.Single().Name));
        }

        [Fact]
        public void PointLineAndPolygonConfigsAreSavedAndOpenedIntoFreshConfigs()
        {
            var point = new PointConfig();
            var pointCategory = new PointCategory();
            pointCategory.Symbolizer.Symbols.Add(new PictureSymbol { ImageBase64String = "iVBORw0KGgo=" });
            ((PointScheme)point.Symbology).Categories[0] = pointCategory;
            Fill(point, pointCategory);

            var line = new LineConfig();
            var lineCategory = new LineCategory();
            lineCategory.Symbolizer.SetFillColor(Color.FromArgb(255, 10, 20, 30));
            lineCategory.Symbolizer.SetWidth(3);
            ((LineScheme)line.Symbology).Categories[0] = lineCategory;
            Fill(line, lineCategory);

            var polygon = new PolygonConfig();
            var polygonCategory = new PolygonCategory();
            polygonCategory.Symbolizer.SetFillColor(Color.FromArgb(255, 0, 128, 0));
            ((PolygonScheme)polygon.Symbology).Categories[0] = polygonCategory;
            Fill(polygon, polygonCategory);

            // Each saved config is opened into a new config of the same kind, so nothing is shared
            // between what was written and what is read.
            foreach (var (saved, fresh) in new (FeatureConfig, FeatureConfig)[] { (point, new PointConfig()), (line, new LineConfig()), (polygon, new PolygonConfig()) })
            {
                int symbologyEvents = 0, labelEvents = 0;
                // The fresh config starts with the plain two-field baseline; the opened values
                // must replace its captions and add the domains.
                fresh.FieldConfigs = Fields(false);
                // Handlers are attached before Open so that the events raised while reading are
                // counted.
                fresh.SymbologyChanged += (s, e) => symbologyEvents++;
                fresh.MapLabelLayerChanged += (s, e) => labelEvents++;
                SaveAndOpen(saved, fresh, out _);
                AssertReadBack(fresh, symbologyEvents, labelEvents);
            }

            // The Symbolizer follows the first category, so each kind's symbol settings come back.
            var openedPoint = SaveAndOpen(point, new PointConfig(), out _);
            var picture = (PictureSymbol)((IPointSymbolizer)openedPoint.Symbolizer).Symbols.Single();
            Assert.Equal("iVBORw0KGgo=", picture.ImageBase64String);
            var openedLine = (ILineSymbolizer)SaveAndOpen(line, new LineConfig(), out _).Symbolizer;
            // Colours are compared as ARGB integers because Color equality also compares whether a
            // colour is named, not only its channels.
            Assert.Equal((Color.FromArgb(255, 10, 20, 30).ToArgb(), 3.0), (openedLine.GetFillColor().ToArgb(), openedLine.GetWidth()));
            var openedPolygon = (IPolygonSymbolizer)SaveAndOpen(polygon, new PolygonConfig(), out _).Symbolizer;
            Assert.Equal(Color.FromArgb(255, 0, 128, 0).ToArgb(), openedPolygon.GetFillColor().ToArgb());
        }

        [Fact]
        public void SavedRulesOfTheOpenBranchesHold()
        {
            // A line scheme is not merged into a point configuration.
            var line = new LineConfig();
            ((LineScheme)line.Symbology).AddCategory(new LineCategory());
            int symbologyEvents = 0;
            var point = new PointConfig();
            point.SymbologyChanged += (s, e) => symbologyEvents++;
            // A point config opening a file saved from a line config raises no SymbologyChanged
            // and keeps its own single default category.
            SaveAndOpen(line, point, out _);
            Assert.Equal(0, symbologyEvents);
            Assert.Single(point.Symbology.GetCategories());

            // Field settings saved under the older row name "FieldItems" are read too; a first row
            // naming a property the config no longer has is skipped.
            var saved = new PointConfig { FieldConfigs = Fields(true) };
            // Saved once only to get the file; its rows are then changed by SQL.
            SaveAndOpen(saved, new PointConfig(), out string file);
            using (var conn = new SQLiteConnection("Data Source=" + file))
            {
                conn.Open();
                // Renames the FieldConfigs row to the older name.
                TestPackage.Execute(conn, "UPDATE config SET name = 'FieldItems' WHERE name = 'FieldConfigs'");
                // Row id 0 is below the ids SQLite assigns on insert, which start at 1, so this
                // row comes first.
                TestPackage.Execute(conn, "INSERT INTO config (rowid, name, value) VALUES (0, 'RemovedSetting', 'true')");
            }
            // The using block has already closed the connection, so Open reads the altered file.
            var opened = new PointConfig { FieldConfigs = Fields(false) };
            opened.Open(file);
            // The caption "类型" can only come from the renamed row, so the older name was read.
            Assert.Equal("类型", opened.FieldConfigs[0].Caption);

            // A domain copied for an affected field is a separate tree with the same names.
            var water = saved.FieldConfigs[0].FieldDomains[1];
            // The copy's affected field is a different object from the original's but still holds
            // its "lake" domain.
            var copy = (FieldDomain)water.Clone();
            Assert.NotSame(water.AffectFields[0], copy.AffectFields.Single());
            Assert.Equal("lake", copy.AffectFields[0].FieldDomains.Single().Name);

            // IsFTS forces IsByte on and IsEditable off; clearing IsByte clears IsFTS again.
            var flags = new PolygonConfig { IsEditable = true };
            flags.IsFTS = true;
            Assert.Equal((true, false), (flags.IsByte, flags.IsEditable));
            flags.IsByte = false;
            Assert.False(flags.IsFTS);
        }

        [Fact]
        public void GetProjectionReadsThePrjBesideTheLayer()
        {
            string folder = TestPackage.NewFolder();
            string layer = Path.Combine(folder, "roads.shp");
            // The layer file only has to exist; GetProjection returns null while no .prj with the
            // same base name lies beside it.
            File.WriteAllText(layer, "");
            var config = new LineConfig();
            Assert.Null(config.GetProjection(layer));
            string wkt = "GEOGCS[\"GCS_WGS_1984\",DATUM[\"D_WGS_1984\",SPHEROID[\"WGS_1984\",6378137,298.257223563]],PRIMEM[\"Greenwich\",0],UNIT[\"Degree\",0.0174532925199433]]";
            File.WriteAllText(Path.Combine(folder, "roads.prj"), wkt);
            // The .prj text comes back unchanged as the projection's Wkt.
            Assert.Equal(wkt, config.GetProjection(layer).Wkt);
        }

        [Fact]
        public void ImageConfigIsSavedAndOpened()
        {
            string file = Path.Combine(TestPackage.NewFolder(), "image.config");
            // Sets four image settings, including a negative NoData and a fractional increment,
            // and expects each to read back equal.
            new ImageConfig { NoData = -9999, MinLevel = 3, increment = 1.5, OutPath = "/out" }.SaveAs(file);
            var opened = new ImageConfig();
            opened.Open(file);
            Assert.Equal((-9999, 3, 1.5, "/out"), (opened.NoData, opened.MinLevel, opened.increment, opened.OutPath));
        }

        [Fact]
        public void SymbologyHelperSavesAndReadsASchemeWithItsEditorSettings()
        {
            string file = Path.Combine(TestPackage.NewFolder(), "symbol.db");
            var scheme = new PolygonScheme();
            // The new scheme's default first category is edited instead of adding one, so exactly
            // one category is saved.
            scheme.Categories[0].LegendText = "parks";
            scheme.EditorSettings.FieldName = "landuse";
            SymbologyHelper.SaveSymbology(scheme, file);

            // The feature type is read from the file on its own, separately from reading the
            // scheme.
            Assert.Equal(FeatureType.Polygon, SymbologyHelper.GetFeatureType(file));
            // The scheme comes back as a PolygonScheme with the same category text and editor
            // field name.
            var read = Assert.IsType<PolygonScheme>(SymbologyHelper.GetSymbology(file));
            Assert.Equal("parks", read.Categories.Single().LegendText);
            Assert.Equal("landuse", read.EditorSettings.FieldName);
        }
    }
}
