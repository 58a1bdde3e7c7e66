// Stand-in for DotSpatial.Symbology.PolygonScheme (DotSpatial is not served).
namespace DotSpatial.Symbology
{
    public class PolygonScheme : FeatureScheme<IPolygonCategory>, IPolygonScheme
    {
    }
}
