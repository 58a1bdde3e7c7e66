// Stand-in for DotSpatial.Symbology.LineScheme (DotSpatial is not served).
namespace DotSpatial.Symbology
{
    public partial class LineScheme : FeatureScheme<ILineCategory>, ILineScheme
    {
    }
}
