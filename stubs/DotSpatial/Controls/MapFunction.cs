// Stand-in for DotSpatial.Controls.MapFunction and GeoMouseArgs (DotSpatial is not served): a tool
// of the map. The map hands its mouse and key input to each active tool, the mouse position
// converted to map coordinates.
using System.Windows.Forms;

namespace DotSpatial.Controls
{
    public class GeoMouseArgs : MouseEventArgs
    {
        public GeoMouseArgs(MouseEventArgs e, Map map)
            : base(e.Button, e.Clicks, e.X, e.Y, e.Delta)
        {
            GeographicLocation = map.PixelToProj(e.Location);
        }

        /// <summary>
        /// The mouse position in map coordinates.
        /// </summary>
        public Coordinate GeographicLocation { get; set; }
    }

    public abstract class MapFunction
    {
        protected MapFunction(Map map)
        {
            Map = map;
        }

        public Map Map { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// True between Activate and Deactivate: only then does the map send the tool its input.
        /// </summary>
        public bool Enabled { get; private set; }

        public void Activate()
        {
            Enabled = true;
            OnActivate();
        }

        public void Deactivate()
        {
            Enabled = false;
            OnDeactivate();
        }

        public void DoMouseDown(GeoMouseArgs e) { OnMouseDown(e); }
        public void DoMouseMove(GeoMouseArgs e) { OnMouseMove(e); }
        public void DoMouseUp(GeoMouseArgs e) { OnMouseUp(e); }
        public void DoKeyDown(KeyEventArgs e) { OnKeyDown(e); }

        protected virtual void OnActivate() { }
        protected virtual void OnDeactivate() { }
        protected virtual void OnMouseDown(GeoMouseArgs e) { }
        protected virtual void OnMouseMove(GeoMouseArgs e) { }
        protected virtual void OnMouseUp(GeoMouseArgs e) { }
        protected virtual void OnKeyDown(KeyEventArgs e) { }
    }
}
