// Stand-in for DotSpatial.Controls.Map (DotSpatial is not served), its part for tools: the view
// extent, the conversion from pixels to map coordinates, the FunctionMode and the list of
// MapFunctions that receive the mouse and key input. Nothing is drawn.
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DotSpatial.Data;

namespace DotSpatial.Controls
{
    public partial class Map
    {
        public FunctionMode FunctionMode { get; set; }

        public List<MapFunction> MapFunctions { get; } = new List<MapFunction>();

        /// <summary>
        /// The map area shown over the control's client rectangle.
        /// </summary>
        public Extent ViewExtents { get; set; } = new Extent(0, 0, 1, 1);

        public Coordinate PixelToProj(Point position)
        {
            Rectangle client = ClientRectangle;
            return new Coordinate(ViewExtents.MinX + position.X * ViewExtents.Width / client.Width,
                ViewExtents.MaxY - position.Y * ViewExtents.Height / client.Height);
        }

        private IEnumerable<MapFunction> ActiveFunctions()
        {
            return MapFunctions.Where(f => f.Enabled).ToArray();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            foreach (var function in ActiveFunctions()) function.DoMouseDown(new GeoMouseArgs(e, this));
            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            foreach (var function in ActiveFunctions()) function.DoMouseMove(new GeoMouseArgs(e, this));
            base.OnMouseMove(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            foreach (var function in ActiveFunctions()) function.DoMouseUp(new GeoMouseArgs(e, this));
            base.OnMouseUp(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            foreach (var function in ActiveFunctions()) function.DoKeyDown(e);
            base.OnKeyDown(e);
        }
    }
}
