// Stand-in for DotSpatial.Symbology.FeatureCategory (DotSpatial is not served): the filter, legend
// text and symbolizer of one category.
namespace DotSpatial.Symbology
{
    public abstract partial class FeatureCategory<TSymbolizer> : Descriptor, IFeatureCategory where TSymbolizer : IFeatureSymbolizer
    {
        public string FilterExpression { get; set; }
        public string LegendText { get; set; }
        public TSymbolizer Symbolizer { get; set; }

        IFeatureSymbolizer IFeatureCategory.Symbolizer
        {
            get => Symbolizer;
            set => Symbolizer = (TSymbolizer)value;
        }
    }
}
