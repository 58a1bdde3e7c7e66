// Stand-in for DotSpatial.Symbology.PointCategory (DotSpatial is not served).
namespace DotSpatial.Symbology
{
    public class PointCategory : FeatureCategory, IPointCategory
    {
        public IPointSymbolizer Symbolizer { get; set; } = new PointSymbolizer();

        IFeatureSymbolizer IFeatureCategory.Symbolizer
        {
            get => Symbolizer;
            set => Symbolizer = (IPointSymbolizer)value;
        }
    }
}
