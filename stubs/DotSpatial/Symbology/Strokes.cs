// Stand-in for DotSpatial.Symbology's strokes and line decorations (DotSpatial is not served): the
// layers of a line symbolizer (a simple stroke with width, colour and dash style; a cartographic
// stroke with caps, joins and decorations) and point symbols placed along a line. Drawing is a
// plain stand-in: the path stroked with one GDI+ pen, decorations at the path's points.
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace DotSpatial.Symbology
{
    public enum StrokeStyle
    {
        Catographic,
        Custom,
        Picture,
        Dash,
        Symbolized,
        CustomDash,
        Dot,
        Hashtag
    }

    public enum LineJoinType
    {
        Bevel,
        Miter,
        Round
    }

    public interface IStroke : IDescriptor, System.ICloneable
    {
        StrokeStyle StrokeStyle { get; }
        void DrawPath(Graphics g, GraphicsPath path, double scaleWidth);
    }

    public interface ISimpleStroke : IStroke, IColorable
    {
        double Width { get; set; }
        DashStyle DashStyle { get; set; }
    }

    public interface ICartographicStroke : ISimpleStroke
    {
        LineCap StartCap { get; set; }
        LineCap EndCap { get; set; }
        LineJoinType JoinType { get; set; }
        IList<ILineDecoration> Decorations { get; set; }
    }

    public interface ILineDecoration : IDescriptor, System.ICloneable
    {
        int NumSymbols { get; set; }
        bool FlipAll { get; set; }
        bool FlipFirst { get; set; }
        bool RotateWithLine { get; set; }
        IPointSymbolizer Symbol { get; set; }
        void Draw(Graphics g, GraphicsPath path, double scaleWidth);
    }

    public class SimpleStroke : Descriptor, ISimpleStroke
    {
        public SimpleStroke()
        {
        }

        public SimpleStroke(double width, Color color)
        {
            Width = width;
            Color = color;
        }

        public virtual StrokeStyle StrokeStyle => StrokeStyle.Custom;
        public double Width { get; set; } = 1;
        public Color Color { get; set; } = Color.Black;
        public DashStyle DashStyle { get; set; } = DashStyle.Solid;

        public float Opacity
        {
            get { return Color.GetOpacity(); }
            set { Color = Color.ToTransparent(value); }
        }

        public virtual void DrawPath(Graphics g, GraphicsPath path, double scaleWidth)
        {
            using (var pen = CreatePen(scaleWidth)) g.DrawPath(pen, path);
        }

        protected virtual Pen CreatePen(double scaleWidth)
        {
            return new Pen(Color, (float)(Width * scaleWidth)) { DashStyle = DashStyle };
        }
    }

    public class CartographicStroke : SimpleStroke, ICartographicStroke
    {
        public override StrokeStyle StrokeStyle => StrokeStyle.Catographic;
        public LineCap StartCap { get; set; } = LineCap.Round;
        public LineCap EndCap { get; set; } = LineCap.Round;
        public LineJoinType JoinType { get; set; } = LineJoinType.Round;
        public IList<ILineDecoration> Decorations { get; set; } = new List<ILineDecoration>();

        public override void DrawPath(Graphics g, GraphicsPath path, double scaleWidth)
        {
            base.DrawPath(g, path, scaleWidth);
            foreach (var decoration in Decorations) decoration.Draw(g, path, scaleWidth);
        }

        protected override Pen CreatePen(double scaleWidth)
        {
            var pen = base.CreatePen(scaleWidth);
            pen.StartCap = StartCap;
            pen.EndCap = EndCap;
            pen.LineJoin = JoinType == LineJoinType.Bevel ? LineJoin.Bevel : JoinType == LineJoinType.Miter ? LineJoin.Miter : LineJoin.Round;
            return pen;
        }
    }

    public class LineDecoration : Descriptor, ILineDecoration
    {
        public int NumSymbols { get; set; } = 2;
        public bool FlipAll { get; set; }
        public bool FlipFirst { get; set; }
        public bool RotateWithLine { get; set; }
        public IPointSymbolizer Symbol { get; set; } = new PointSymbolizer();

        public void Draw(Graphics g, GraphicsPath path, double scaleWidth)
        {
            var points = path.PathPoints;
            if (points.Length == 0 || NumSymbols <= 0) return;
            for (int i = 0; i < NumSymbols; i++)
            {
                // Symbols go at path points picked by index: NumSymbols 3 on 5 points gives points
                // 0, 2 and 4. They are neither rotated nor flipped, whatever RotateWithLine,
                // FlipAll and FlipFirst hold. DotSpatial spaces decorations along the line's
                // length and rotates and flips them by those settings.
                var point = points[NumSymbols == 1 ? 0 : i * (points.Length - 1) / (NumSymbols - 1)];
                var state = g.Save();
                g.TranslateTransform(point.X, point.Y);
                Symbol.Draw(g, scaleWidth);
                g.Restore(state);
            }
        }
    }
}
