// Stand-in for DotSpatial.Symbology.PointCategory (DotSpatial is not served).
namespace DotSpatial.Symbology
{
    public partial class PointCategory : FeatureCategory<IPointSymbolizer>, IPointCategory
    {
        public PointCategory()
        {
            Symbolizer = new PointSymbolizer();
        }
    }
}
