// Stand-in for DotSpatial.Symbology.LineCategory (DotSpatial is not served).
namespace DotSpatial.Symbology
{
    public class LineCategory : FeatureCategory, ILineCategory
    {
        public ILineSymbolizer Symbolizer { get; set; } = new LineSymbolizer();

        IFeatureSymbolizer IFeatureCategory.Symbolizer
        {
            get => Symbolizer;
            set => Symbolizer = (ILineSymbolizer)value;
        }
    }
}
