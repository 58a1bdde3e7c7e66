// Stand-in for DotSpatial.Symbology.FeatureCategory (DotSpatial is not served): the filter and
// legend text of one category; each kind adds its own symbolizer.
namespace DotSpatial.Symbology
{
    public abstract class FeatureCategory : Descriptor
    {
        public string FilterExpression { get; set; }
        public string LegendText { get; set; }
    }
}
