using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.GraphicsSystem;
using Teigha.Runtime;
using Xunit;
using ZalvaTia.DataProcess.Controls;

namespace Lorvatra.Tests
{
    public class Part013CadControlTests
    {
        class MouseCadControl : CadControl
        {
            public void Drag(MouseButtons button, int x0, int y0, int x1, int y1)
            {
                OnMouseDown(new MouseEventArgs(button, 1, x0, y0, 0));
                OnMouseMove(new MouseEventArgs(button, 0, x1, y1, 0));
                OnMouseUp(new MouseEventArgs(button, 1, x1, y1, 0));
            }

            public void Wheel(int x, int y, int delta) => OnMouseWheel(new MouseEventArgs(MouseButtons.None, 0, x, y, delta));
        }

        // CadControl works in whole pixels, so a point may be off by up to one pixel.
        static void Near(double x, double y, Point3d point, double unitsPerPixel)
        {
            Assert.InRange(point.X, x - unitsPerPixel, x + unitsPerPixel);
            Assert.InRange(point.Y, y - unitsPerPixel, y + unitsPerPixel);
        }

        [Fact]
        public void TheViewerOpensADrawingAndZoomsAndPans()
        {
            string file = Path.Combine(TestPackage.NewFolder(), "plan.dwg");
            File.WriteAllBytes(file, System.Text.Encoding.ASCII.GetBytes("AC1015\0\0\0\0\0\0"));
            using (new Teigha.Runtime.Services())
            using (var control = new MouseCadControl { Width = 192, Height = 144 })
            {
                // OpenDwg and the Database setter cannot be compiled under Mono: their error paths
                // name WPF's MessageBoxButton. The drawing and its device are set up here the way
                // they do it, through the Teigha stand-in.
                var database = new Database(false, false);
                database.ReadDwgFile(file, FileOpenMode.OpenForReadAndAllShare, false, "");
                typeof(CadControl).GetField("_database", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(control, database);
                using (var module = (GsModule)SystemObjects.DynamicLinker.LoadModule("WinOpenGL.txv", false, true))
                    control._helperDevice = LayoutHelperDevice.SetupActiveLayoutViews(module.CreateDevice(), new ContextForDbDatabase(database));
                control._helperDevice.OnSize(new Rectangle(0, 0, 192, 144));

                // The empty drawing's limits, 12 x 9, fill the 192 x 144 panel: 1/16 unit a pixel.
                control.ZoomToExtent();
                Near(0, 9, control.PixelToWord(0, 0), 0.0625);
                Near(6, 4.5, control.PixelToWord(96, 72), 0.0625);
                Assert.InRange(control.ScaleFactor / (0.0625 * 96 / 0.0254), 0.99, 1.01);

                control.ScaleFactor = 0.03125 * 96 / 0.0254;
                Near(3, 6.75, control.PixelToWord(0, 0), 0.03125);

                // A wheel notch zooms in about the cursor: the point under it stays.
                control.Wheel(40, 30, 120);
                Near(3 + 40 * 0.03125, 6.75 - 30 * 0.03125, control.PixelToWord(40, 30), 0.03125);
                Assert.InRange(control.ScaleFactor / (0.025 * 96 / 0.0254), 0.99, 1.01);

                // Dragging moves the drawing with the mouse, in Pan mode and with the middle button.
                Point3d before = control.PixelToWord(100, 75);
                control.MapOption = MapOptions.Pan;
                control.Drag(MouseButtons.Left, 100, 75, 110, 70);
                Near(before.X, before.Y, control.PixelToWord(110, 70), 0.025);
                control.MapOption = MapOptions.None;
                control.Drag(MouseButtons.Middle, 110, 70, 100, 75);
                Near(before.X, before.Y, control.PixelToWord(100, 75), 0.025);
                Assert.Equal(MapOptions.None, control.MapOption);

                control.Close();
                Assert.True(database.IsDisposed);
            }
        }
    }
}
