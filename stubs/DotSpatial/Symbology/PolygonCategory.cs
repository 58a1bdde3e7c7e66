// Stand-in for DotSpatial.Symbology.PolygonCategory (DotSpatial is not served).
namespace DotSpatial.Symbology
{
    public partial class PolygonCategory : FeatureCategory<IPolygonSymbolizer>, IPolygonCategory
    {
        public PolygonCategory()
        {
            Symbolizer = new PolygonSymbolizer();
        }
    }
}
