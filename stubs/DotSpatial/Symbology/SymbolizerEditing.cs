// Stand-in for DotSpatial.Symbology's symbolizers as the symbology editors use them (DotSpatial is
// not served): the layers of a symbolizer (point symbols, line strokes, polygon patterns), sizes
// and colours read through those layers, the legend parent a symbolizer redraws through, and
// drawing. Drawing is a plain stand-in: shapes filled and stroked with GDI+ brushes and pens.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using Newtonsoft.Json;

namespace DotSpatial.Symbology
{
    public partial interface IFeatureSymbolizer : IDescriptor, ICloneable, ILegendItem
    {
        void Draw(Graphics g, Rectangle target);
    }

    public partial interface IPointSymbolizer
    {
        bool Smoothing { get; set; }
        void Draw(Graphics g, double scaleSize);
    }

    public partial interface ILineSymbolizer
    {
        IList<IStroke> Strokes { get; set; }
        bool Smoothing { get; set; }
        void DrawPath(Graphics g, GraphicsPath path, double scaleWidth);
    }

    public partial interface IPolygonSymbolizer
    {
        double GetOutlineWidth();
    }

    public partial interface IFrame : ILegendItem
    {
        void Invalidate();
    }

    public static class LegendItemExt
    {
        public static IFrame ParentMapFrame(this ILegendItem item)
        {
            for (var parent = item?.GetParentItem(); parent != null; parent = parent.GetParentItem())
            {
                if (parent is IFrame frame) return frame;
            }
            return null;
        }
    }

    public partial class PointSymbolizer
    {
        [JsonIgnore]
        private ILegendItem _parentItem;

        public bool Smoothing { get; set; } = true;

        public ILegendItem GetParentItem() { return _parentItem; }
        public void SetParentItem(ILegendItem value) { _parentItem = value; }

        public void Draw(Graphics g, double scaleSize)
        {
            foreach (var symbol in Symbols) symbol.Draw(g, scaleSize);
        }

        public void Draw(Graphics g, Rectangle target)
        {
            var state = g.Save();
            g.TranslateTransform(target.X + (target.Width / 2f), target.Y + (target.Height / 2f));
            Draw(g, 1);
            g.Restore(state);
        }
    }

    public partial class LineSymbolizer
    {
        [JsonIgnore]
        private ILegendItem _parentItem;

        public IList<IStroke> Strokes { get; set; } = new List<IStroke> { new SimpleStroke() };
        public bool Smoothing { get; set; } = true;

        public ILegendItem GetParentItem() { return _parentItem; }
        public void SetParentItem(ILegendItem value) { _parentItem = value; }

        public void DrawPath(Graphics g, GraphicsPath path, double scaleWidth)
        {
            foreach (var stroke in Strokes) stroke.DrawPath(g, path, scaleWidth);
        }

        public void Draw(Graphics g, Rectangle target)
        {
            using (var path = new GraphicsPath())
            {
                path.AddLine(target.Left, target.Top + (target.Height / 2f), target.Right, target.Top + (target.Height / 2f));
                DrawPath(g, path, 1);
            }
        }
    }

    public partial class PolygonSymbolizer
    {
        [JsonIgnore]
        private ILegendItem _parentItem;

        public ILegendItem GetParentItem() { return _parentItem; }
        public void SetParentItem(ILegendItem value) { _parentItem = value; }

        public double GetOutlineWidth()
        {
            return OutlineSymbolizer.GetWidth();
        }

        public void Draw(Graphics g, Rectangle target)
        {
            using (var path = new GraphicsPath())
            {
                path.AddRectangle(target);
                if (Patterns.Count == 0)
                {
                    using (var brush = new SolidBrush(GetFillColor())) g.FillPath(brush, path);
                }
                foreach (var pattern in Patterns)
                {
                    pattern.Bounds = target;
                    pattern.FillPath(g, path);
                    if (pattern.UseOutline) pattern.DrawPath(g, path, 1);
                }
            }
        }
    }
}
