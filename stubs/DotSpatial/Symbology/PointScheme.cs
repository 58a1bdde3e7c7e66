// Stand-in for DotSpatial.Symbology.PointScheme (DotSpatial is not served).
namespace DotSpatial.Symbology
{
    public partial class PointScheme : FeatureScheme<IPointCategory>, IPointScheme
    {
    }
}
