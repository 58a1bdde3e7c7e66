/*
 * Extends the DotSpatial map layer with a legend caption and a visibility flag.
 */
using DotSpatial.Controls;

namespace Lorvatra.Controls
{
    /// <summary>
    /// 地图图层接口
    /// </summary>
    public interface ISvMapLayer : IMapLayer
    {
        string LegendText { get; set; }
        bool IsVisible { get; set; }
    }
}
