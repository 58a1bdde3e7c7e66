/*
 * Drives the map's vertex-editing tool with mouse and key input sent in through the protected
 * WinForms handlers, then checks the geometry and the edit log. The map is always 100 by 100
 * pixels over a square extent, so pixel (x, y) maps to (x * size / 100, size - y * size / 100).
 * Each finished edit from the tool is added to a shared log. The second test then writes that log
 * to the package one record after another and reloads it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DotSpatial.Data;
using DotSpatial.Symbology;
using Lorvatra.Controls;
using Lorvatra.Data;
using Lorvatra.Editor;
using Lorvatra.Symbology;
using NetTopologySuite.Geometries;
using Xunit;
using Extent = DotSpatial.Data.Extent;
using Point = NetTopologySuite.Geometries.Point;

namespace Lorvatra.Tests
{
    public class Part005Tests
    {
        /// <summary>A map of 100 by 100 pixels showing the extent 0..size in both directions.</summary>
        static SvMap Map(double size, params SvVectorLayer[] layers)
        {
            // With size 100, one pixel is one unit and y is flipped: pixel (20, 80) is map point
            // (20, 20).
            var map = new SvMap { Width = 100, Height = 100, ViewExtents = new Extent(0, 0, size, size) };
            map.Layers.AddRange(layers);
            return map;
        }

        /// <summary>Mouse input as WinForms hands it to the map control, in pixels.</summary>
        static void Mouse(SvMap map, string handler, int x, int y)
        {
            // The handler is looked up on Control by name and MouseEventArgs type; the invoke
            // dispatches virtually, so the map's own overrides run.
            typeof(Control).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(MouseEventArgs) }, null)
                .Invoke(map, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });
        }

        /// <summary>
        /// Only one move event is sent between press and release.
        /// </summary>
        static void Drag(SvMap map, int x0, int y0, int x1, int y1)
        {
            Mouse(map, "OnMouseDown", x0, y0);
            Mouse(map, "OnMouseMove", x1, y1);
            Mouse(map, "OnMouseUp", x1, y1);
        }

        /// <summary>The tool set up as EditTools' Edit button does.</summary>
        static MoveVertexFunction EditTool(SvMap map, SvVectorLayer layer, bool snap, List<EditFeatureInfo> log)
        {
            var func = new MoveVertexFunction(map) { Name = "MoveVertex", Layer = layer, DoSnapping = snap };
            // Each finished edit must come from the edited layer and carry exactly one feature
            // record.
            func.ShapeFinished += (s, e) => { Assert.Same(layer, e.EditInfo.Layer); log.Add(e.EditInfo.FeatureInfos.Single()); };
            // The layers the map returns for a null argument are all added as snap targets.
            foreach (var snapLayer in map.GetSvMapVectorLayers(null)) func.AddLayerToSnap(snapLayer);
            map.MapFunctions.Add(func);
            func.Activate();
            return func;
        }

        [Fact]
        public void MovingAVertexChangesTheGeometryAndSnapsOntoANearVertex()
        {
            var parcels = (SvVectorSet)new SvDataProvider().Open(Part011Tests.Package("parcels", "vector", Part011Tests.Meta("shapetype", "polygon"), "{\"rings\":[[[0,0],[0,40],[40,40],[40,0],[0,0]]]}"));
            var wells = (SvVectorSet)new SvDataProvider().Open(Part011Tests.Package("wells", "vector", Part011Tests.Meta("shapetype", "point"), "{\"x\":50,\"y\":50}"));
            var square = (Polygon)parcels.Features[0].Geometry;
            var layer = new SvPolygonLayer(parcels);
            SvMap map = Map(100, layer, new SvPointLayer(wells));
            var log = new List<EditFeatureInfo>();
            MoveVertexFunction func = EditTool(map, layer, true, log);

            // A click inside the square selects it; dragging its corner (0, 0) to (48, 48) lands on the well.
            Mouse(map, "OnMouseDown", 20, 80);
            // Pixel (20, 80) is map point (20, 20), which lies inside the square.
            Assert.Same(parcels.Features[0], layer.Selection.Single());
            // Pixel (1, 99) is map point (1, 1), next to corner (0, 0), and pixel (48, 52) is (48,
            // 48); snapping moves it onto the well at (50, 50).
            Drag(map, 1, 99, 48, 52);
            // The first and last coordinates of the ring both move, so the ring stays closed.
            Assert.Equal(new[] { 50.0, 50, 50, 50 }, new[] { square.Coordinates[0].X, square.Coordinates[0].Y, square.Coordinates[4].X, square.Coordinates[4].Y });
            Assert.True(square.Shell.IsClosed);
            Assert.Equal((parcels.Features[0], EditingType.Update), (log[0].Feature, log[0].EditingType));
            // The extent is recomputed from the moved corner: it was 40 high and is now 50.
            Assert.Equal(50, parcels.Extent.MaxY);

            // Without snapping the vertex stays where the mouse lets go.
            func.DoSnapping = false;
            // Map point (40, 40), which is Coordinates[2] of the ring, is dragged to (45, 45).
            Drag(map, 40, 60, 45, 55);
            Assert.Equal(new Coordinate(45, 45), square.Coordinates[2]);
            Assert.Equal(2, log.Count);

            // A deactivated tool gets no input, and a click on empty ground clears the selection.
            func.Deactivate();
            // Map point (55, 55) is dragged toward (70, 70); nothing changes because the tool is
            // off.
            Drag(map, 55, 45, 70, 30);
            Assert.Equal(new Coordinate(45, 45), square.Coordinates[2]);
            func.Activate();
            // Pixel (95, 5) is map point (95, 95), outside the square, so no feature is hit and no
            // edit is logged.
            Mouse(map, "OnMouseDown", 95, 5);
            Assert.Empty(layer.Selection);
            Assert.Equal(2, log.Count);
        }

        [Fact]
        public void SavingTheEditsWritesThemToThePackageByStorePosition()
        {
            // Wells a, b and c at (10, 10), (20, 20) and (500, 500) in the store.
            var set = (SvVectorSet)new SvDataProvider().Open(Part007Tests.VectorPackage("vector"));
            var layer = new SvPointLayer(set);
            SvMap map = Map(1000, layer);
            var log = new List<EditFeatureInfo>();
            MoveVertexFunction func = EditTool(map, layer, false, log);

            // Select a and delete it with the Delete key; then move c to (600, 600); then add d.
            Mouse(map, "OnMouseDown", 1, 99);
            typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(map, new object[] { new KeyEventArgs(Keys.Delete) });
            Assert.Equal(new object[] { "b", "c" }, set.Features.Select(f => f.DataRow["name"]).ToArray());
            // Pixel (50, 50) is map point (500, 500), which is well c; the drag takes it to (600,
            // 600).
            Mouse(map, "OnMouseDown", 50, 50);
            Drag(map, 50, 50, 60, 40);
            // As AddShapeFunction adds a shape.
            IFeature added = set.AddFeature(new Point(30, 30));
            added.DataRow["name"] = "d";
            log.Add(new EditFeatureInfo(added, EditingType.Add));
            Assert.Equal(new[] { EditingType.Delete, EditingType.Update, EditingType.Add }, log.Select(x => x.EditingType).ToArray());

            // As EditTools.SaveEdit writes each record.
            foreach (var info in log)
            {
                // The index is looked up just before each record is applied, so it reflects the
                // store after the earlier records. Deleting a at 0 leaves c at 1 when its update
                // runs.
                int index = FeatureStore.IndexOf(set.Velritix, info.Feature);
                switch (info.EditingType)
                {
                    case EditingType.Add: set.Velritix.AddFeature(info.Feature); break;
                    case EditingType.Delete: set.Velritix.RemoveAt(index); break;
                    case EditingType.Update: set.Velritix.EditGeometry(index, info.Feature.Geometry); break;
                }
            }

            set.ReLoadFeatures(false);
            Assert.Equal(new object[] { "b", "c", "d" }, set.Features.Select(f => f.DataRow["name"]).ToArray());
            // The x values show b unmoved at 20, c moved to 600 and d added at 30.
            Assert.Equal(new[] { 20.0, 600, 30 }, set.Features.Select(f => f.Geometry.Coordinate.X).ToArray());
        }
    }
}
