// Stand-in for DotSpatial.Symbology's feature category interfaces (DotSpatial is not served).
namespace DotSpatial.Symbology
{
    public partial interface IFeatureCategory
    {
        string FilterExpression { get; set; }
        string LegendText { get; set; }
        IFeatureSymbolizer Symbolizer { get; set; }
    }

    public partial interface IPointCategory : IFeatureCategory
    {
        new IPointSymbolizer Symbolizer { get; set; }
    }

    public partial interface ILineCategory : IFeatureCategory
    {
        new ILineSymbolizer Symbolizer { get; set; }
    }

    public partial interface IPolygonCategory : IFeatureCategory
    {
        new IPolygonSymbolizer Symbolizer { get; set; }
    }
}
