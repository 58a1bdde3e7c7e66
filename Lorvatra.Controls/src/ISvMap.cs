/*
 * Declares the map control's query for its layers, narrowed by an optional predicate.
 */
namespace Lorvatra.Controls
{
    /// <summary>
    /// 地图控件接口
    /// </summary>
    public interface ISvMap
    {
        ISvMapLayer[] GetSvMapLayers(System.Func<ISvMapLayer, bool> filter);
    }
}
