/*
 * Builds new features for the edited layer from points the user gives. Left clicks, snapped when
 * snapping is on, and coordinates typed in a companion window both go through AddCoordinate into
 * one shared list. For a point layer each coordinate becomes a feature at once. For other types
 * the points build up until a right click calls FinishShape, which turns them into a geometry,
 * clears the list and adds the feature to the layer's data set. Activation shows the coordinate
 * window, creating it if needed, and deactivation closes it and drops any unfinished points.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Forms;
using DotSpatial.Controls;
using DotSpatial.Data;
using Lorvatra.Controls;
using NetTopologySuite.Geometries;

namespace Lorvatra.Editor
{
    /// <summary>
    /// 添加要素：左键点击或在坐标窗口输入坐标添加节点。点图层每个节点即一个要素，
    /// 其它图层右键完成要素（线至少2个节点，面至少3个节点）
    /// </summary>
    public class AddShapeFunction : SnappableMapFunction
    {
        private Window _owner;
        private CoordinateWindow _coordinateWindow;
        private List<Coordinate> _coordinates = new List<Coordinate>();

        public AddShapeFunction(Window owner, SvMap map)
            : base(map)
        {
            _owner = owner;
        }

        protected override void OnActivate()
        {
            // 显示输入坐标的窗口
            if (_coordinateWindow == null)
            {
                // The window is built once and kept until its Closed event clears the field, so
                // the handlers are attached only to the window in use.
                _coordinateWindow = new CoordinateWindow(_owner);
                _coordinateWindow.CoordinateAdded += CoordinateWindow_CoordinateAdded;
                _coordinateWindow.Closed += CoordinateWindow_Closed;
            }
            _coordinateWindow.Show();
        }

        protected override void OnDeactivate()
        {
            if (_coordinateWindow != null)
            {
                _coordinateWindow.Close();
            }
            // Points of an unfinished shape are discarded, so the next activation starts a fresh
            // shape.
            _coordinates.Clear();
        }

        private void CoordinateWindow_Closed(object sender, EventArgs e)
        {
            // Dropping the reference makes the next activation create a new window, since a closed
            // WPF window cannot be shown again.
            _coordinateWindow = null;
        }

        private void CoordinateWindow_CoordinateAdded(object sender, EventArgs e)
        {
            AddCoordinate(((CoordinateWindow)sender).Coordinate);
        }

        protected override void OnMouseUp(GeoMouseArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                AddCoordinate(Snap(e.GeographicLocation, null));
            }
            else if (e.Button == MouseButtons.Right)
            {
                FinishShape();
            }
        }

        private void AddCoordinate(Coordinate coordinate)
        {
            // With no edited layer the point is ignored instead of stored.
            if (Layer == null)
            {
                return;
            }

            _coordinates.Add(coordinate);
            if (Layer.DataSet.FeatureType == FeatureType.Point)
            {
                FinishShape();
            }
            else
            {
                Map.Invalidate();
            }
        }

        private void FinishShape()
        {
            if (Layer == null)
            {
                return;
            }

            IGeometry geometry = CreateGeometry();
            // The list is cleared even when too few points give a null geometry, so a right click
            // with too few points starts the shape over.
            _coordinates.Clear();
            if (geometry == null)
            {
                return;
            }

            IFeature feature = Layer.DataSet.AddFeature(geometry);
            OnShapeFinished(feature, EditingType.Add);
        }

        /// <summary>
        /// 按图层要素类型由已添加的节点生成几何，节点不足时为 null
        /// </summary>
        private IGeometry CreateGeometry()
        {
            GeometryFactory factory = GeometryFactory.Default;
            switch (Layer.DataSet.FeatureType)
            {
                case FeatureType.Point:
                    return _coordinates.Count > 0 ? factory.CreatePoint(_coordinates[0]) : null;
                case FeatureType.MultiPoint:
                    return _coordinates.Count > 0 ? factory.CreateMultiPointFromCoords(_coordinates.ToArray()) : null;
                case FeatureType.Line:
                    return _coordinates.Count > 1 ? factory.CreateLineString(_coordinates.ToArray()) : null;
                case FeatureType.Polygon:
                    if (_coordinates.Count < 3)
                    {
                        return null;
                    }
                    List<Coordinate> ring = new List<Coordinate>(_coordinates);
                    // The ring is closed with a copy of its first point, since a polygon shell
                    // needs matching ends; for example, 3 clicks give a 4-point ring.
                    ring.Add(ring[0].Copy());
                    return factory.CreatePolygon(ring.ToArray());
            }
            return null;
        }
    }
}
