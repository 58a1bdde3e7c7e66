/*
 * Checks how packages become map layers and how their JSON renderers become symbology. Package
 * writes a package with chosen metadata and one row per shape, Meta builds that metadata from key
 * and value pairs, and Vector opens a vector package with a given shape type and renderer. The
 * tests cover image and online layers with their context menus, visibility by extent and parent,
 * point and polygon layers and their extents, and unique-value and simple renderers with pictures.
 * They also cover what a package that is not editable gets, and label layers read from label JSON.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using DotSpatial.Data;
using DotSpatial.Symbology;
using Lorvatra.Data;
using Lorvatra.Safety;
using Lorvatra.Symbology;
using Lorvatra.Velritix.DotSpatialHelper;
using Xunit;
using ZalvaTia.DataProcess.Configs;

namespace Lorvatra.Tests
{
    public class Part011Tests
    {
        /// <summary>A package of the type with the metadata given, and one geometry and attribute row per shape.</summary>
        internal static string Package(string name, string type, Dictionary<string, string> extra, params string[] shapes)
        {
            var metadata = Part007Tests.Metadata(type);
            // The extra entries overwrite the base metadata of the type.
            foreach (var pair in extra) metadata[pair.Key] = pair.Value;
            string file = TestPackage.Create(Path.Combine(TestPackage.NewFolder(), name + ".velritix"), metadata);
            using (var connection = new SQLiteConnection(string.Format("Data Source = {0}", file)))
            {
                // The file's password must be set before Open.
                connection.SetPassword(VelritixManagement.GetPassWords(file));
                connection.Open();
                TestPackage.Execute(connection, "CREATE TABLE geometry (sp_id INTEGER, shape TEXT)");
                TestPackage.Execute(connection, "CREATE TABLE attribute (sp_id INTEGER, name TEXT)");
                for (int i = 0; i < shapes.Length; i++)
                {
                    // Each shape gets sp_id i + 1 and an attribute name "n" + i, so the first
                    // feature is named "n0".
                    TestPackage.Execute(connection, "INSERT INTO geometry VALUES (@p0, @p1)", i + 1, shapes[i]);
                    TestPackage.Execute(connection, "INSERT INTO attribute VALUES (@p0, @p1)", i + 1, "n" + i);
                }
            }
            return file;
        }

        internal static Dictionary<string, string> Meta(params string[] pairs)
        {
            var result = new Dictionary<string, string>();
            // Arguments alternate key and value; a repeated key keeps its last value.
            for (int i = 0; i < pairs.Length; i += 2) result[pairs[i]] = pairs[i + 1];
            return result;
        }

        static IVectorVelritix Vector(string shapetype, string renderer, string editable = "1")
        {
            // editable is "1" unless given, because a package that is not editable gets the
            // default scheme and its renderer is not used.
            return new VectorVelritix(Package("v", "vector", Meta("shapetype", shapetype, "editable", editable, "renderer", renderer)));
        }

        /// <summary>
        /// Unlike the shapes in Part010Tests, this ring repeats its first point to close.
        /// </summary>
        const string Square = "{\"rings\":[[[0,0],[0,100],[100,100],[100,0],[0,0]]]}";

        class Actions : ISvLayerActions
        {
            public ISvLayer Layer;
            /// <summary>
            /// Records the layer it was asked to set the transparency of.
            /// </summary>
            public void SetTransparency(ISvLayer layer) { Layer = layer; }
            public void DynamicVisibility(IDynamicVisibility e, IFrame mapFrame) { }
        }

        [Fact]
        public void ImageAndOnlinePackagesOpenAsLayersWithTheirMenu()
        {
            // The legend text comes from the file name, "roads", and an editable image package
            // gets four menu entries, the last with one sub-entry.
            var image = new SvImageLayer(Package("roads", "image", Meta("editable", "1")), null);
            Assert.IsType<SvImageSet>(image.DataSet);
            Assert.Equal("roads", image.LegendText);
            Assert.True(image.IsVisible);
            Assert.Equal(new[] { 0.0, 0, 1024, 1024 }, new[] { image.Extent.MinX, image.Extent.MinY, image.Extent.MaxX, image.Extent.MaxY });
            Assert.Equal(new[] { "移除图层", "缩放至图层", "透明度", "数据" }, image.ContextMenuItems.Select(m => m.Name));
            Assert.Equal("导出数据", image.ContextMenuItems[3].MenuItems.Single().Name);

            // The entries run the layer's actions.
            var raised = new List<string>();
            image.RemoveItem += (s, e) => raised.Add("remove");
            image.ZoomToLayer += (s, e) => raised.Add("zoom");
            image.ExportData += (s, e) => raised.Add("export");
            var actions = new Actions();
            image.LayerActions = actions;
            // Every top-level entry and the sub-entry of the last one is clicked; entries without
            // a handler are skipped by ?.Invoke.
            foreach (var item in image.ContextMenuItems.Concat(image.ContextMenuItems[3].MenuItems))
            {
                item.ClickHandler?.Invoke(item, EventArgs.Empty);
            }
            // Remove, zoom and export are raised in menu order, and the transparency entry hands
            // the layer itself to LayerActions.
            Assert.Equal(new[] { "remove", "zoom", "export" }, raised);
            Assert.Same(image, actions.Layer);

            // A package that is not editable has no Data entry; without data the layer hides.
            var online = new SvOnlineLayer(Package("tiles", "online", Meta()), null);
            Assert.IsType<SvOnlineSet>(online.DataSet);
            Assert.Equal(3, online.ContextMenuItems.Count);
            // With its data set removed the layer reports itself hidden and has no extent.
            online.DataSet = null;
            Assert.False(online.IsVisible);
            Assert.Null(online.Extent);
        }

        [Fact]
        public void ALayerIsVisibleByItsLegendParentsAndItsDynamicVisibility()
        {
            var layer = new SvImageLayer(Package("roads", "image", Meta()), null) { UseDynamicVisibility = true, DynamicVisibilityWidth = 1000 };
            // In the default mode the layer shows while the extent is at most
            // DynamicVisibilityWidth wide: 1000 shows, 1200 hides.
            Assert.True(layer.VisibleAtExtent(new Extent(0, 0, 1000, 10)));
            Assert.False(layer.VisibleAtExtent(new Extent(0, 0, 1200, 10)));
            layer.DynamicVisibilityMode = DynamicVisibilityMode.ZoomedOut;
            // ZoomedOut turns this round: 800 hides and 1200 shows.
            Assert.False(layer.VisibleAtExtent(new Extent(0, 0, 800, 10)));
            Assert.True(layer.VisibleAtExtent(new Extent(0, 0, 1200, 10)));

            var parent = new SvImageLayer((ISvImageSet)null);
            layer.SetParentItem(parent);
            parent.IsVisible = false;
            // A hidden parent hides the layer even at an extent at which it would show.
            Assert.False(layer.VisibleAtExtent(new Extent(0, 0, 1200, 10)));
        }

        [Fact]
        public void PointAndPolygonPackagesOpenAsLayersOfTheirFeatureType()
        {
            const string renderer = "{\"type\":\"simple\",\"symbol\":{\"type\":\"esriSFS\",\"color\":[0,128,0,255]}}";
            var points = (ISvVectorSet)SvDataManager.DefaultDataManager.OpenVelritix(
                Package("wells", "vector", Meta("shapetype", "point"), "{\"x\":5,\"y\":5}"), null);
            var pointLayer = new SvPointLayer(points);
            // A single point is widened by 10 on each side; the set keeps its own extent.
            Assert.Equal(new[] { -5.0, -5, 15, 15 }, new[] { pointLayer.Extent.MinX, pointLayer.Extent.MinY, pointLayer.Extent.MaxX, pointLayer.Extent.MaxY });
            Assert.Equal(5, points.Extent.MinX);
            // The package sets no editable flag, so it gets the default scheme: one category with
            // its legend item hidden.
            Assert.False(pointLayer.Symbology.GetCategories().Single().LegendItemVisible);
            // A point set is rejected by the polygon layer, and a polygon set by the point layer.
            Assert.Throws<PolygonFeatureTypeException>(() => new SvPolygonLayer(points));

            var polygons = (ISvVectorSet)SvDataManager.DefaultDataManager.OpenVelritix(
                Package("parcels", "vector", Meta("shapetype", "polygon", "editable", "1", "renderer", renderer), Square, Square), null);
            var polygonLayer = new SvPolygonLayer(polygons, null);
            Assert.Equal(100, polygonLayer.Extent.MaxX);
            // The renderer's colour [0,128,0,255] becomes the fill of the single category.
            Assert.Equal(Color.FromArgb(0, 128, 0), ((IPolygonCategory)polygonLayer.Symbology.GetCategories().Single()).Symbolizer.GetFillColor());
            Assert.Throws<PointFeatureTypeException>(() => new SvPointLayer(polygons));
        }

        static string Picture(int width, int height)
        {
            // Encodes a solid blue PNG of the given size as base64, the form the renderers carry
            // in imageData.
            using (var bitmap = new Bitmap(width, height))
            using (var stream = new MemoryStream())
            {
                using (var graphics = Graphics.FromImage(bitmap)) graphics.Clear(Color.Blue);
                bitmap.Save(stream, ImageFormat.Png);
                return Convert.ToBase64String(stream.ToArray());
            }
        }

        /// <summary>The pixel at the centre of the symbolizer drawn into 20 x 20 pixels, as the legend draws it.</summary>
        static int Drawn(IFeatureSymbolizer symbolizer)
        {
            using (var bitmap = new Bitmap(20, 20))
            {
                using (var graphics = Graphics.FromImage(bitmap)) symbolizer.Draw(graphics, new Rectangle(0, 0, 20, 20));
                // The centre pixel, (10, 10), tells which colour the symbol drew.
                return bitmap.GetPixel(10, 10).ToArgb();
            }
        }

        [Fact]
        public void AUniqueValueRendererGivesPointCategoriesWithShapesAndPictures()
        {
            string picture = Picture(40, 30);
            string json = "{\"type\":\"uniqueValue\",\"field1\":\"name\","
                + "\"defaultSymbol\":{\"type\":\"esriSMS\",\"style\":\"esriSMSCircle\",\"color\":[255,0,0,255],\"size\":10},"
                + "\"uniqueValueInfos\":[{\"value\":\"a\",\"symbol\":{\"type\":\"esriSMS\",\"style\":\"esriSMSCross\",\"color\":[0,0,255,255],\"size\":28,"
                + "\"outline\":{\"color\":[0,0,0,255],\"width\":1}}},"
                + "{\"value\":\"O'Neil\",\"symbol\":{\"type\":\"esriPMS\",\"imageData\":\"" + picture + "\",\"width\":40,\"height\":30}}]}";
            var scheme = (IPointScheme)SchemeHelper.GetFeatureScheme(Vector("point", json));

            // The default symbol gives the first category, with no filter; each listed value gives
            // a filter on field1, and a quote inside a value is doubled in its filter.
            Assert.Equal(new[] { null, "[name] = 'a'", "[name] = 'O''Neil'" }, scheme.Categories.Select(c => c.FilterExpression));
            var circle = (PictureSymbol)scheme.Categories[0].Symbolizer.Symbols.Single();
            Assert.Equal(10, circle.Size.Width);
            // The circle is drawn into a picture of its size, 10, red at its centre.
            Assert.Equal(Color.Red.ToArgb(), ((Bitmap)circle.Image).GetPixel(5, 5).ToArgb());

            // The cross is drawn at its size plus the outline, and shown at 20 at the most.
            var cross = (PictureSymbol)scheme.Categories[1].Symbolizer.Symbols.Single();
            // The cross of size 28 with an outline of width 1 is drawn 30 wide, 28 plus 1 on each
            // side; (14, 2) falls on its vertical arm, blue, and the corner (2, 2) stays
            // transparent.
            Assert.Equal(30, cross.Image.Width);
            Assert.Equal(Color.Blue.ToArgb(), ((Bitmap)cross.Image).GetPixel(14, 2).ToArgb());
            Assert.Equal(0, ((Bitmap)cross.Image).GetPixel(2, 2).A);
            // The shown size is capped at 20.
            Assert.Equal(20, cross.Size.Height);
            var selected = (PictureSymbol)scheme.Categories[1].SelectionSymbolizer.Symbols.Single();
            // The selected cross is drawn cyan.
            Assert.Equal(Color.Cyan.ToArgb(), ((Bitmap)selected.Image).GetPixel(10, 10).ToArgb());

            // A picture keeps its proportions within 20 and is outlined in cyan when selected.
            var image = (PictureSymbol)scheme.Categories[2].Symbolizer.Symbols.Single();
            Assert.Equal(picture, image.ImageBase64String);
            // The 40 x 30 picture is scaled to fit 20 with its ratio kept: 20 x 15.
            Assert.Equal(new[] { 20.0, 15 }, new[] { image.Size.Width, image.Size.Height });
            var outlined = (PictureSymbol)scheme.Categories[2].SelectionSymbolizer.Symbols.Single();
            Assert.True(outlined.UseOutline);
            Assert.Equal(Color.Cyan, outlined.OutlineColor);

            // The point layer draws the picture, also after its configuration is saved and opened.
            var layer = new SvPointLayer((ISvVectorSet)SvDataManager.DefaultDataManager.OpenVelritix(Package("wells", "vector", Meta("shapetype", "point", "editable", "1", "renderer", json)), null));
            // The legend drawing of the picture category comes out blue.
            Assert.Equal(Color.Blue.ToArgb(), Drawn(layer.Symbology.Categories[2].Symbolizer));
            string file = Path.Combine(TestPackage.NewFolder(), "wells.config");
            new PointConfig { Symbology = layer.Symbology }.SaveAs(file);
            var opened = new PointConfig();
            opened.Open(file);
            // The symbology saved with PointConfig and opened into a new config still draws the
            // picture, so the image data survives the file.
            Assert.Equal(Color.Blue.ToArgb(), Drawn(((IPointScheme)opened.Symbology).Categories[2].Symbolizer));
        }

        [Fact]
        public void RenderersGiveLineAndPolygonCategories()
        {
            // The default symbol has no type and is still read as a line symbol.
            string lineJson = "{\"type\":\"uniqueValue\",\"field1\":\"kind\",\"defaultSymbol\":{\"color\":[1,2,3,255],\"width\":1},"
                + "\"uniqueValueInfos\":[{\"value\":\"road\",\"symbol\":{\"type\":\"esriSLS\",\"color\":[255,0,0,128],\"width\":3}}]}";
            var lines = (ILineScheme)SchemeHelper.GetFeatureScheme(Vector("polyline", lineJson));
            Assert.Equal(new[] { null, "[kind] = 'road'" }, lines.Categories.Select(c => c.FilterExpression));
            // Alpha 128 from the colour array is kept.
            Assert.Equal(Color.FromArgb(128, 255, 0, 0), lines.Categories[1].Symbolizer.GetFillColor());
            Assert.Equal(3, lines.Categories[1].Symbolizer.GetWidth());
            // The selection symbolizer keeps the width, 3.
            Assert.Equal(3, lines.Categories[1].SelectionSymbolizer.GetWidth());

            string picture = Picture(8, 8);
            string polygonJson = "{\"type\":\"uniqueValue\",\"field1\":\"use\","
                + "\"defaultSymbol\":{\"type\":\"esriSFS\",\"color\":[200,200,200,255],\"outline\":{\"color\":[0,0,0,255],\"width\":2}},"
                + "\"uniqueValueInfos\":[{\"value\":\"park\",\"symbol\":{\"type\":\"esriPFS\",\"imageData\":\"" + picture + "\",\"angle\":45}},"
                + "{\"value\":\"farm\",\"symbol\":{\"type\":\"esriSFS\",\"color\":[0,255,0,255]}},"
                + "{\"value\":\"park\",\"symbol\":{\"type\":\"esriSFS\",\"color\":[0,0,255,255]}}]}";
            var polygons = (IPolygonScheme)SchemeHelper.GetFeatureScheme(Vector("polygon", polygonJson));
            // The default category draws every other value; a value listed twice keeps its first entry.
            Assert.Equal(new[] { null, "[use] = 'park'", "[use] = 'farm'" }, polygons.Categories.Select(c => c.FilterExpression));
            Assert.Equal("farm", polygons.Categories[2].LegendText);
            var fill = polygons.Categories[0].Symbolizer;
            Assert.Equal(Color.FromArgb(200, 200, 200), fill.GetFillColor());
            Assert.Equal(Color.FromArgb(0, 0, 0), fill.OutlineSymbolizer.GetFillColor());
            Assert.Equal(2, fill.OutlineSymbolizer.GetWidth());
            // The "farm" symbol has no outline, so its outline width is 0.
            Assert.Equal(0, polygons.Categories[2].Symbolizer.OutlineSymbolizer.GetWidth());
            // The first "park" entry, the picture fill, is kept with its 45 degrees; the second
            // "park" entry with its blue fill is dropped.
            var pattern = (PicturePattern)polygons.Categories[1].Symbolizer.Patterns.Single();
            Assert.Equal(picture, pattern.ImageBase64String);
            Assert.Equal(45, pattern.Angle);
            // Selection draws a cyan hatch.
            var hatch = (HatchPattern)polygons.Categories[2].SelectionSymbolizer.Patterns.Single();
            Assert.Equal(Color.Cyan, hatch.ForeColor);

            // Drawn, the road is red and the polygon layer fills the park with its picture.
            Assert.Equal(Color.FromArgb(128, 255, 0, 0).ToArgb(), Drawn(lines.Categories[1].Symbolizer));
            var parcels = (ISvVectorSet)SvDataManager.DefaultDataManager.OpenVelritix(Package("parcels", "vector", Meta("shapetype", "polygon", "editable", "1", "renderer", polygonJson), Square), null);
            // The park picture is blue, and the centre pixel of its fill shows it.
            Assert.Equal(Color.Blue.ToArgb(), Drawn(new SvPolygonLayer(parcels, null).Symbology.Categories[1].Symbolizer));

            // A simple renderer gives one category that matches all; a package that is not editable gets the default scheme.
            var simple = (ILineScheme)SchemeHelper.GetFeatureScheme(Vector("line", "{\"type\":\"simple\",\"symbol\":{\"color\":[9,9,9,255],\"width\":4}}"));
            Assert.Null(simple.Categories.Single().FilterExpression);
            Assert.Equal(4, simple.Categories[0].Symbolizer.GetWidth());
            // With editable "0" the renderer is not used: one category with no legend item and a
            // cyan hatch and outline for selection.
            var readOnly = (IPolygonScheme)SchemeHelper.GetFeatureScheme(Vector("polygon", polygonJson, "0"));
            var category = readOnly.Categories.Single();
            Assert.False(category.LegendItemVisible);
            Assert.Equal(Color.Cyan, ((HatchPattern)category.SelectionSymbolizer.Patterns.Single()).ForeColor);
            Assert.Equal(Color.Cyan, category.SelectionSymbolizer.OutlineSymbolizer.GetFillColor());

            // Without a default symbol there is no catch-all category: only the listed values are drawn.
            foreach (string shapetype in new[] { "point", "polyline", "polygon" })
            {
                // The symbol is a marker symbol even for lines and polygons; only the filter is
                // checked.
                var scheme = SchemeHelper.GetFeatureScheme(Vector(shapetype, "{\"type\":\"uniqueValue\",\"field1\":\"kind\","
                    + "\"uniqueValueInfos\":[{\"value\":\"a\",\"symbol\":{\"type\":\"esriSMS\",\"color\":[0,255,0,255],\"size\":8}}]}"));
                Assert.Equal("[kind] = 'a'", scheme.GetCategories().Single().FilterExpression);
            }
        }

        [Fact]
        public void LabelJsonGivesTheLabelLayer()
        {
            // The package has no renderer; the label JSON is set on its metadata after opening,
            // and GetMapLabelLayer reads it on each call.
            var velritix = Vector("point", null);
            velritix.MetadataInfo.Labelrenderer = "{\"symbol\":{\"color\":[255,0,0,255],\"borderLineColor\":[0,0,0,255],\"backgroundColor\":[255,255,255,0],"
                + "\"fontSize\":12,\"xoffset\":2,\"yoffset\":-3,\"angle\":30,\"verticalAlignment\":\"top\",\"horizontalAlignment\":\"left\","
                + "\"text\":\"[name]\",\"maxScale\":1000,\"minScale\":50000}}";
            // "[name]" becomes the label expression of the first category.
            var labels = SchemeHelper.GetMapLabelLayer(velritix);
            Assert.Equal("[name]", labels.Symbology.Categories[0].Expression);
            Assert.Equal(12, labels.Symbolizer.FontSize);
            Assert.Equal(Color.FromArgb(255, 0, 0), labels.Symbolizer.FontColor);
            // The background alpha of 0 is kept, so the label box is transparent.
            Assert.Equal(Color.FromArgb(0, 255, 255, 255), labels.Symbolizer.BackColor);
            Assert.Equal(new[] { 2f, -3f }, new[] { labels.Symbolizer.OffsetX, labels.Symbolizer.OffsetY });
            // verticalAlignment "top" and horizontalAlignment "left" combine to TopLeft.
            Assert.Equal(ContentAlignment.TopLeft, labels.Symbolizer.Orientation);
            Assert.True(labels.Symbolizer.UseAngle);
            Assert.Equal(30, labels.Symbolizer.Angle);
            // maxScale goes to MaxVisibilityScaleFactor and minScale to MinVisibilityScaleFactor.
            Assert.Equal(new[] { 1000.0, 50000 }, new[] { labels.MaxVisibilityScaleFactor, labels.MinVisibilityScaleFactor });

            // defaultSymbol is read when there is no symbol; without alignment or angle the label sits bottom centre, unrotated.
            velritix.MetadataInfo.Labelrenderer = "{\"defaultSymbol\":{\"color\":[0,0,0,255],\"borderLineColor\":[0,0,0,255],\"backgroundColor\":[0,0,0,0],\"fontSize\":9}}";
            labels = SchemeHelper.GetMapLabelLayer(velritix);
            Assert.Equal(9, labels.Symbolizer.FontSize);
            Assert.Equal(ContentAlignment.BottomCenter, labels.Symbolizer.Orientation);
            Assert.False(labels.Symbolizer.UseAngle);

            // Without border and background colours the label keeps its border colour and has no box;
            // without any symbol the layer keeps its default colours.
            velritix.MetadataInfo.Labelrenderer = "{\"symbol\":{\"color\":[255,0,0,255],\"fontSize\":9}}";
            labels = SchemeHelper.GetMapLabelLayer(velritix);
            Assert.Equal((Color.Black, (byte)0), (labels.Symbolizer.BorderColor, labels.Symbolizer.BackColor.A));
            velritix.MetadataInfo.Labelrenderer = "{\"type\":\"simple\"}";
            Assert.Equal(Color.Black, SchemeHelper.GetMapLabelLayer(velritix).Symbolizer.FontColor);
        }
    }
}
