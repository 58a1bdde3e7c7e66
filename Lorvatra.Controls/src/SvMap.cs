/*
 * Lists the map's layers that implement the Lorvatra layer interfaces, skipping other DotSpatial
 * layers, and passes each one through an optional predicate. A null predicate keeps them all, and
 * each call returns a new array.
 */
using System;
using System.Linq;
using DotSpatial.Controls;

namespace Lorvatra.Controls
{
    /// <summary>
    /// 地图控件
    /// </summary>
    public class SvMap : Map, ISvMap
    {
        /// <summary>
        /// 获取地图中的图层，filter 为空时返回全部
        /// </summary>
        public ISvMapLayer[] GetSvMapLayers(Func<ISvMapLayer, bool> filter)
        {
            return this.Layers.OfType<ISvMapLayer>().Where(x => filter == null || filter(x)).ToArray();
        }

        /// <summary>
        /// 获取地图中的矢量图层，filter 为空时返回全部
        /// </summary>
        public ISvMapVectorLayer[] GetSvMapVectorLayers(Func<ISvMapVectorLayer, bool> filter)
        {
            // Vector layers also implement ISvMapLayer, so they appear in both lists.
            return this.Layers.OfType<ISvMapVectorLayer>().Where(x => filter == null || filter(x)).ToArray();
        }
    }
}
