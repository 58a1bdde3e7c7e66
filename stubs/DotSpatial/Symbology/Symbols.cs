// Stand-in for DotSpatial.Symbology's point symbols (DotSpatial is not served): simple shapes,
// font characters and pictures with their colour, size, angle and outline. Drawing is a plain
// stand-in.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;

namespace DotSpatial.Symbology
{
    public enum PointShape
    {
        Undefined,
        Diamond,
        Ellipse,
        Hexagon,
        Pentagon,
        Rectangle,
        Star,
        Triangle
    }

    public interface IColorable
    {
        Color Color { get; set; }
        float Opacity { get; set; }
    }

    public partial interface ISymbol
    {
        double Angle { get; set; }
        void Draw(Graphics g, double scaleSize);
    }

    public interface IOutlinedSymbol : ISymbol
    {
        bool UseOutline { get; set; }
        Color OutlineColor { get; set; }
        double OutlineWidth { get; set; }
    }

    public interface ISimpleSymbol : IOutlinedSymbol, IColorable
    {
        PointShape PointShape { get; set; }
    }

    public interface ICharacterSymbol : ISymbol, IColorable
    {
        char Character { get; set; }
        string FontFamilyName { get; set; }
    }

    public interface IPictureSymbol : IOutlinedSymbol
    {
        string ImageFilename { get; set; }
    }

    public abstract class Symbol : Descriptor, ISymbol
    {
        public abstract SymbolType SymbolType { get; }
        public Size2D Size { get; set; } = new Size2D(4, 4);
        public double Angle { get; set; }
        public Color Color { get; set; } = Color.Red;

        public float Opacity
        {
            get { return Color.GetOpacity(); }
            set { Color = Color.ToTransparent(value); }
        }

        public void Draw(Graphics g, double scaleSize)
        {
            var state = g.Save();
            g.RotateTransform(-(float)Angle);
            var width = (float)(Size.Width * scaleSize);
            var height = (float)(Size.Height * scaleSize);
            OnDraw(g, new RectangleF(-width / 2, -height / 2, width, height));
            g.Restore(state);
        }

        protected abstract void OnDraw(Graphics g, RectangleF bounds);
    }

    public class SimpleSymbol : Symbol, ISimpleSymbol
    {
        public override SymbolType SymbolType => SymbolType.Simple;
        public PointShape PointShape { get; set; } = PointShape.Ellipse;
        public bool UseOutline { get; set; }
        public Color OutlineColor { get; set; } = Color.Black;
        public double OutlineWidth { get; set; } = 1;

        protected override void OnDraw(Graphics g, RectangleF bounds)
        {
            using (var path = new GraphicsPath())
            {
                // Any PointShape but Ellipse, such as Star, Triangle or Diamond, is filled as a
                // rectangle in this stub, unlike DotSpatial, which draws each shape as its own
                // figure.
                if (PointShape == PointShape.Ellipse) path.AddEllipse(bounds);
                else path.AddRectangle(bounds);
                using (var brush = new SolidBrush(Color)) g.FillPath(brush, path);
                if (UseOutline)
                {
                    using (var pen = new Pen(OutlineColor, (float)OutlineWidth)) g.DrawPath(pen, path);
                }
            }
        }
    }

    public class CharacterSymbol : Symbol, ICharacterSymbol
    {
        public override SymbolType SymbolType => SymbolType.Character;
        public char Character { get; set; } = 'A';
        public string FontFamilyName { get; set; } = "Arial";

        protected override void OnDraw(Graphics g, RectangleF bounds)
        {
            using (var font = new Font(FontFamilyName, Math.Max(1f, bounds.Height), GraphicsUnit.Pixel))
            using (var brush = new SolidBrush(Color))
            {
                g.DrawString(Character.ToString(), font, brush, bounds.Location);
            }
        }
    }

    public partial class PictureSymbol : IPictureSymbol
    {
        public double Angle { get; set; }

        /// <summary>
        /// Angle is never applied here, so a picture is drawn unrotated, unlike DotSpatial, whose
        /// PictureSymbol rotates by its Angle as its other symbols do.
        /// </summary>
        public void Draw(Graphics g, double scaleSize)
        {
            var image = Image ?? (File.Exists(ImageFilename) ? Image.FromFile(ImageFilename)
                : string.IsNullOrEmpty(ImageBase64String) ? null : Image.FromStream(new MemoryStream(Convert.FromBase64String(ImageBase64String))));
            if (image == null) return;
            var width = (float)(Size.Width * scaleSize);
            var height = (float)(Size.Height * scaleSize);
            g.DrawImage(image, -width / 2, -height / 2, width, height);
            if (image != Image) image.Dispose();
        }
    }
}
