// Stand-in for DotSpatial.Symbology's feature category interfaces (DotSpatial is not served).
namespace DotSpatial.Symbology
{
    public interface IFeatureCategory
    {
        string FilterExpression { get; set; }
        string LegendText { get; set; }
        IFeatureSymbolizer Symbolizer { get; set; }
    }

    public interface IPointCategory : IFeatureCategory
    {
        new IPointSymbolizer Symbolizer { get; set; }
    }

    public interface ILineCategory : IFeatureCategory
    {
        new ILineSymbolizer Symbolizer { get; set; }
    }

    public interface IPolygonCategory : IFeatureCategory
    {
        new IPolygonSymbolizer Symbolizer { get; set; }
    }
}
