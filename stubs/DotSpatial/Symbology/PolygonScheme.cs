// Stand-in for DotSpatial.Symbology.PolygonScheme (DotSpatial is not served).
namespace DotSpatial.Symbology
{
    public partial class PolygonScheme : FeatureScheme<IPolygonCategory>, IPolygonScheme
    {
    }
}
