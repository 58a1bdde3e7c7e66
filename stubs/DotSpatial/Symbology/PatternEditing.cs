// Stand-in for DotSpatial.Symbology's fill patterns as the polygon editor uses them (DotSpatial is
// not served): simple, picture, gradient and hatch patterns with their colours and settings, the
// outline a pattern takes over from another, and filling and outlining a path. Drawing is a plain
// stand-in: one GDI+ brush per pattern.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;

namespace DotSpatial.Symbology
{
    public enum PatternType
    {
        Simple,
        Picture,
        Gradient,
        Hatch,
        Line,
        Marker
    }

    public enum GradientType
    {
        Linear,
        Circular,
        Rectangular
    }

    public class Position2D
    {
        public Position2D()
        {
        }

        public Position2D(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; set; }
        public double Y { get; set; }
    }

    public partial interface IPattern
    {
        PatternType PatternType { get; }
        RectangleF Bounds { get; set; }
        void CopyOutline(IPattern source);
        void FillPath(Graphics g, GraphicsPath path);
        void DrawPath(Graphics g, GraphicsPath path, double scaleWidth);
    }

    public interface ISimplePattern : IPattern
    {
        Color FillColor { get; set; }
        float Opacity { get; set; }
    }

    public interface IPicturePattern : IPattern
    {
        string PictureFilename { get; set; }
        WrapMode WrapMode { get; set; }
        double Angle { get; set; }
        Position2D Scale { get; set; }
    }

    public interface IGradientPattern : IPattern
    {
        double Angle { get; set; }
        GradientType GradientType { get; set; }
        Color[] Colors { get; set; }
    }

    public interface IHatchPattern : IPattern
    {
        HatchStyle HatchStyle { get; set; }
        Color ForeColor { get; set; }
        Color BackColor { get; set; }
        float ForeColorOpacity { get; set; }
        float BackColorOpacity { get; set; }
    }

    public abstract partial class Pattern
    {
        public abstract PatternType PatternType { get; }
        public RectangleF Bounds { get; set; }

        public void CopyOutline(IPattern source)
        {
            Outline = (ILineSymbolizer)source.Outline?.Clone();
            UseOutline = source.UseOutline;
        }

        public void FillPath(Graphics g, GraphicsPath path)
        {
            using (var brush = CreateBrush())
            {
                if (brush != null) g.FillPath(brush, path);
            }
        }

        public void DrawPath(Graphics g, GraphicsPath path, double scaleWidth)
        {
            if (Outline == null) return;
            using (var pen = new Pen(Outline.GetFillColor(), (float)(Outline.GetWidth() * scaleWidth))) g.DrawPath(pen, path);
        }

        protected abstract Brush CreateBrush();
    }

    public class SimplePattern : Pattern, ISimplePattern
    {
        public override PatternType PatternType => PatternType.Simple;
        public Color FillColor { get; set; } = Color.LightGray;

        public float Opacity
        {
            get { return FillColor.GetOpacity(); }
            set { FillColor = FillColor.ToTransparent(value); }
        }

        protected override Brush CreateBrush()
        {
            return new SolidBrush(FillColor);
        }
    }

    public class GradientPattern : Pattern, IGradientPattern
    {
        public override PatternType PatternType => PatternType.Gradient;
        public double Angle { get; set; }
        public GradientType GradientType { get; set; } = GradientType.Linear;
        public Color[] Colors { get; set; } = { Color.White, Color.SteelBlue };

        protected override Brush CreateBrush()
        {
            var bounds = Bounds.Width > 0 && Bounds.Height > 0 ? Bounds : new RectangleF(0, 0, 1, 1);
            // This stub fills with one linear gradient from the first colour to the last and
            // ignores GradientType and any colours between them. DotSpatial also draws circular
            // and rectangular gradients and blends every colour in the list.
            return new LinearGradientBrush(bounds, Colors[0], Colors[Colors.Length - 1], (float)Angle);
        }
    }

    public partial class HatchPattern : IHatchPattern
    {
        public HatchPattern()
        {
        }

        public override PatternType PatternType => PatternType.Hatch;

        public float ForeColorOpacity
        {
            get { return ForeColor.GetOpacity(); }
            set { ForeColor = ForeColor.ToTransparent(value); }
        }

        public float BackColorOpacity
        {
            get { return BackColor.GetOpacity(); }
            set { BackColor = BackColor.ToTransparent(value); }
        }

        protected override Brush CreateBrush()
        {
            return new HatchBrush(HatchStyle, ForeColor, BackColor);
        }
    }

    public partial class PicturePattern : IPicturePattern
    {
        public override PatternType PatternType => PatternType.Picture;
        public string PictureFilename { get; set; }
        public WrapMode WrapMode { get; set; } = WrapMode.Tile;
        public Position2D Scale { get; set; } = new Position2D(1, 1);

        protected override Brush CreateBrush()
        {
            if (!File.Exists(PictureFilename) && string.IsNullOrEmpty(ImageBase64String)) return null;
            using (var image = File.Exists(PictureFilename) ? Image.FromFile(PictureFilename) : Image.FromStream(new MemoryStream(Convert.FromBase64String(ImageBase64String))))
            {
                var brush = new TextureBrush(image, WrapMode);
                brush.ScaleTransform((float)Scale.X, (float)Scale.Y);
                brush.RotateTransform((float)Angle);
                return brush;
            }
        }
    }
}
