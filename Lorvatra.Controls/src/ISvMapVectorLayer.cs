/*
 * Describes a vector map layer: its package data set, its selected features, and calls to select a
 * feature and to invalidate the layer.
 */
using System.Collections.Generic;
using DotSpatial.Data;
using Lorvatra.Data;

namespace Lorvatra.Controls
{
    /// <summary>
    /// 矢量图层接口：数据集为矢量数据包，可选择要素
    /// </summary>
    public interface ISvMapVectorLayer : ISvMapLayer
    {
        ISvVectorSet DataSet { get; }
        ICollection<IFeature> Selection { get; }
        void Select(IFeature feature);
        void Invalidate();
    }
}
