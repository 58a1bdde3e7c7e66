// Stand-in for DotSpatial.Symbology.PolygonCategory (DotSpatial is not served).
namespace DotSpatial.Symbology
{
    public class PolygonCategory : FeatureCategory, IPolygonCategory
    {
        public IPolygonSymbolizer Symbolizer { get; set; } = new PolygonSymbolizer();

        IFeatureSymbolizer IFeatureCategory.Symbolizer
        {
            get => Symbolizer;
            set => Symbolizer = (IPolygonSymbolizer)value;
        }
    }
}
