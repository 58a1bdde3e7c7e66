// Stand-in for DotSpatial.Symbology (DotSpatial is not served): the symbolizer and symbol members
// that Lorvatra.Symbology calls: symbol sizes, polygon fill patterns and outlines, and a picture
// symbol made from an image.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Newtonsoft.Json;

namespace DotSpatial.Symbology
{
    public partial interface ISymbol
    {
        Size2D Size { get; set; }
    }

    public partial interface ILineSymbolizer
    {
        void SetOutline(Color outlineColor, double width);
    }

    public partial interface IPolygonSymbolizer
    {
        IList<IPattern> Patterns { get; set; }
        ILineSymbolizer OutlineSymbolizer { get; set; }
        void SetOutline(Color outlineColor, double width);
        void SetOutlineWidth(double width);
    }

    public partial class LineSymbolizer
    {
        [JsonProperty]
        private Color _outlineColor = Color.Transparent;
        [JsonProperty]
        private double _outlineWidth;

        /// <summary>
        /// Sets the outline drawn along both sides of the line.
        /// </summary>
        public void SetOutline(Color outlineColor, double width)
        {
            _outlineColor = outlineColor;
            _outlineWidth = width;
        }
    }

    public partial class PolygonSymbolizer
    {
        public IList<IPattern> Patterns { get; set; } = new List<IPattern>();
        public ILineSymbolizer OutlineSymbolizer { get; set; } = new LineSymbolizer();

        public void SetOutline(Color outlineColor, double width)
        {
            OutlineSymbolizer.SetFillColor(outlineColor);
            OutlineSymbolizer.SetWidth(width);
        }

        public void SetOutlineWidth(double width)
        {
            OutlineSymbolizer.SetWidth(width);
        }
    }

    public partial class PictureSymbol
    {
        public PictureSymbol()
        {
        }

        /// <summary>
        /// Keeps the image, and its PNG bytes as the Base64 string.
        /// </summary>
        public PictureSymbol(Image image)
        {
            Image = image;
            using (var stream = new MemoryStream())
            {
                image.Save(stream, ImageFormat.Png);
                ImageBase64String = Convert.ToBase64String(stream.ToArray());
            }
        }

        [JsonIgnore]
        public Image Image { get; set; }
        public Size2D Size { get; set; } = new Size2D(4, 4);
        public bool UseOutline { get; set; }
        public double OutlineWidth { get; set; } = 1;
        public Color OutlineColor { get; set; } = Color.Black;
    }
}
