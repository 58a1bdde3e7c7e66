// Stand-in for DotSpatial.Symbology's label scheme and the label symbolizer members that
// Lorvatra.Symbology sets (DotSpatial is not served): the text expression of each label category,
// colours, angle, offsets and alignment. Nothing is drawn.
using System.Collections.Generic;
using System.Drawing;

namespace DotSpatial.Symbology
{
    public interface ILabelCategory
    {
        string Expression { get; set; }
    }

    public class LabelCategory : Descriptor, ILabelCategory
    {
        public string Expression { get; set; }
    }

    public interface ILabelScheme
    {
        IList<ILabelCategory> Categories { get; set; }
    }

    /// <summary>
    /// A new scheme holds one category.
    /// </summary>
    public class LabelScheme : Descriptor, ILabelScheme
    {
        public LabelScheme()
        {
            Categories.Add(new LabelCategory());
        }

        public IList<ILabelCategory> Categories { get; set; } = new List<ILabelCategory>();
    }

    public partial interface ILabelSymbolizer
    {
        Color FontColor { get; set; }
        Color BorderColor { get; set; }
        Color BackColor { get; set; }
        bool BackColorEnabled { get; set; }
        bool UseAngle { get; set; }
        double Angle { get; set; }
        float OffsetX { get; set; }
        float OffsetY { get; set; }
        ContentAlignment Orientation { get; set; }
    }

    public partial class LabelSymbolizer
    {
        public Color FontColor { get; set; } = Color.Black;
        public Color BorderColor { get; set; } = Color.Black;
        public Color BackColor { get; set; } = Color.AntiqueWhite;
        public bool BackColorEnabled { get; set; }
        public bool UseAngle { get; set; }
        public double Angle { get; set; }
        public float OffsetX { get; set; }
        public float OffsetY { get; set; }
        public ContentAlignment Orientation { get; set; } = ContentAlignment.MiddleCenter;
    }
}
