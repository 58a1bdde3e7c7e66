// Stand-in for DotSpatial.Symbology.IFeatureLayer (DotSpatial is not served): the layer a label
// layer belongs to.
namespace DotSpatial.Symbology
{
    public partial interface IFeatureLayer
    {
    }
}
