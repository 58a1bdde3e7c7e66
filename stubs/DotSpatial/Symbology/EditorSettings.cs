// Stand-in for DotSpatial.Symbology.EditorSettings and its enums (DotSpatial is not served): how a
// scheme builds its categories: the classification, the number of breaks, the colour range and
// the symbolizer new categories start from.
using System.Drawing;

namespace DotSpatial.Symbology
{
    public enum ClassificationType
    {
        Custom,
        Quantities,
        UniqueValues
    }

    public enum IntervalMethod
    {
        EqualInterval,
        EqualFrequency
    }

    public enum IntervalSnapMethod
    {
        None,
        SignificantFigures
    }

    public class EditorSettings : Descriptor
    {
        public ClassificationType ClassificationType { get; set; } = ClassificationType.UniqueValues;
        public IntervalMethod IntervalMethod { get; set; } = IntervalMethod.EqualInterval;
        public IntervalSnapMethod IntervalSnapMethod { get; set; } = IntervalSnapMethod.None;
        public int NumBreaks { get; set; } = 5;
        public Color StartColor { get; set; } = Color.FromArgb(255, 255, 255, 128);
        public Color EndColor { get; set; } = Color.FromArgb(255, 255, 0, 0);
        public bool HueSatLight { get; set; }
    }

    public partial class FeatureEditorSettings
    {
        public IFeatureSymbolizer TemplateSymbolizer { get; set; }
        public int MaxSampleCount { get; set; } = 10000;
    }
}
