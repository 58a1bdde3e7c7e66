// Stand-in for DotSpatial.Controls.MapLabelLayer (DotSpatial is not served): the label scheme and
// the scale range of a label layer that Lorvatra.Symbology sets.
using DotSpatial.Symbology;

namespace DotSpatial.Controls
{
    public partial interface IMapLabelLayer
    {
        ILabelScheme Symbology { get; set; }
        double MaxVisibilityScaleFactor { get; set; }
        double MinVisibilityScaleFactor { get; set; }
    }

    public partial class MapLabelLayer
    {
        public ILabelScheme Symbology { get; set; } = new LabelScheme();
        public double MaxVisibilityScaleFactor { get; set; }
        public double MinVisibilityScaleFactor { get; set; }
    }
}
