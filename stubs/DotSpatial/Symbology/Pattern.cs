// Stand-in for DotSpatial.Symbology's fill patterns (DotSpatial is not served): a hatch with its
// colours and a picture given as a Base64 string; each pattern has an outline.
using System.Drawing;
using System.Drawing.Drawing2D;

namespace DotSpatial.Symbology
{
    public partial interface IPattern
    {
        ILineSymbolizer Outline { get; set; }
        bool UseOutline { get; set; }
    }

    public abstract partial class Pattern : Descriptor, IPattern
    {
        public ILineSymbolizer Outline { get; set; } = new LineSymbolizer();
        public bool UseOutline { get; set; } = true;
    }

    public partial class HatchPattern : Pattern
    {
        public HatchPattern(HatchStyle hatchStyle, Color foreColor, Color backColor)
        {
            HatchStyle = hatchStyle;
            ForeColor = foreColor;
            BackColor = backColor;
        }

        public HatchStyle HatchStyle { get; set; }
        public Color ForeColor { get; set; }
        public Color BackColor { get; set; }
    }

    public partial class PicturePattern : Pattern
    {
        public string ImageBase64String { get; set; }
        public double Angle { get; set; }
    }
}
