// Stand-in for DotSpatial.Symbology.LineCategory (DotSpatial is not served).
namespace DotSpatial.Symbology
{
    public partial class LineCategory : FeatureCategory<ILineSymbolizer>, ILineCategory
    {
        public LineCategory()
        {
            Symbolizer = new LineSymbolizer();
        }
    }
}
