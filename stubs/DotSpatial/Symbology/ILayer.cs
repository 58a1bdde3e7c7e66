// Stand-in for DotSpatial.Symbology.ILayer (DotSpatial is not served): a map layer.
namespace DotSpatial.Symbology
{
    public interface ILayer
    {
    }
}
