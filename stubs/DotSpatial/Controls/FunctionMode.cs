// Stand-in for DotSpatial.Controls.FunctionMode (DotSpatial is not served): the map's built-in
// mode. The stand-in map has no built-in tools, so the mode is only kept.
namespace DotSpatial.Controls
{
    public enum FunctionMode
    {
        Pan,
        Info,
        Label
    }
}
