/*
 * Base class for the editing tools, holding the edited Layer, the layers to snap to and the
 * ShapeFinished event. Subclasses pass cursor positions through Snap, which moves them to the
 * nearest vertex within a fixed pixel radius when snapping is on. After each edit they call
 * OnShapeFinished to refresh the layer and the map and to report the change. The pixel radius is
 * converted into map units from the current view, so the snapping reach follows the zoom.
 */
using System.Collections.Generic;
using DotSpatial.Controls;
using DotSpatial.Data;
using DotSpatial.Symbology;
using Lorvatra.Controls;

namespace Lorvatra.Editor
{
    /// <summary>
    /// 可捕捉的编辑工具：编辑 Layer 的要素，开启捕捉时鼠标位置移到捕捉图层中最近的节点上
    /// </summary>
    public abstract class SnappableMapFunction : MapFunction
    {
        /// <summary>
        /// 捕捉与选择的半径（像素）
        /// </summary>
        protected const int Tolerance = 8;

        private List<ISvMapVectorLayer> _snapLayers = new List<ISvMapVectorLayer>();

        protected SnappableMapFunction(SvMap map)
            : base(map)
        {
        }

        /// <summary>
        /// 是否捕捉
        /// </summary>
        public bool DoSnapping { get; set; }

        /// <summary>
        /// 被编辑的图层
        /// </summary>
        public IFeatureLayer Layer { get; set; }

        /// <summary>
        /// 完成一个要素的编辑
        /// </summary>
        public event ShapeFinishedEvent ShapeFinished;

        /// <summary>
        /// 添加参与捕捉的图层
        /// </summary>
        public void AddLayerToSnap(ISvMapVectorLayer layer)
        {
            // Duplicates are skipped, so a layer is not searched twice on each snap.
            if (!_snapLayers.Contains(layer))
            {
                _snapLayers.Add(layer);
            }
        }

        /// <summary>
        /// 捕捉半径换算为地图距离
        /// </summary>
        protected double ToleranceDistance()
        {
            // Map units per pixel times the pixel radius; for example, a 1000-unit-wide view in an
            // 800-pixel control gives 8 × 1000 / 800 = 10 units.
            return Tolerance * Map.ViewExtents.Width / Map.ClientRectangle.Width;
        }

        /// <summary>
        /// 开启捕捉时返回捕捉半径内最近的节点（不含 skip 要素的节点），否则返回原位置
        /// </summary>
        protected Coordinate Snap(Coordinate location, IFeature skip)
        {
            if (!DoSnapping)
            {
                return location;
            }

            // The location itself is returned when no vertex lies within the radius. Each closer
            // vertex shrinks the radius, so the nearest vertex across all snap layers wins.
            Coordinate snapped = location;
            double distance = ToleranceDistance();
            foreach (var layer in _snapLayers)
            {
                foreach (var feature in layer.DataSet.Features)
                {
                    if (feature == skip || feature.Geometry == null)
                    {
                        continue;
                    }
                    foreach (var vertex in feature.Geometry.Coordinates)
                    {
                        double d = vertex.Distance(location);
                        if (d <= distance)
                        {
                            distance = d;
                            // A copy is returned, so a new or moved geometry never shares a
                            // Coordinate object with a snap layer's feature.
                            snapped = new Coordinate(vertex.X, vertex.Y);
                        }
                    }
                }
            }
            return snapped;
        }

        /// <summary>
        /// 刷新图层并发出 ShapeFinished
        /// </summary>
        protected void OnShapeFinished(IFeature feature, EditingType editingType)
        {
            // The extent is recomputed first, so the redraw and any handler see the data set's new
            // bounds.
            Layer.DataSet.UpdateExtent();
            ISvMapVectorLayer svLayer = Layer as ISvMapVectorLayer;
            if (svLayer != null)
            {
                svLayer.Invalidate();
            }
            Map.Invalidate();

            EditLayerInfo info = new EditLayerInfo();
            info.Layer = Layer;
            info.FeatureInfos.Add(new EditFeatureInfo(feature, editingType));
            if (ShapeFinished != null)
            {
                ShapeFinished(this, new ShapeFinishedEventArgs(info));
            }
        }
    }
}
