// Stand-in for DotSpatial.Controls.IMapLayer (DotSpatial is not served): a layer that a Map holds.
namespace DotSpatial.Controls
{
    public interface IMapLayer
    {
    }
}
