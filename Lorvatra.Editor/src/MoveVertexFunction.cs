/*
 * Edits existing features of the layer. A left press near a vertex of the selected feature starts
 * dragging that vertex; otherwise the press selects the nearest feature within the tolerance.
 * Mouse moves shift every vertex at the dragged position to the snapped cursor, and the release
 * reports an Update only if something moved. The Delete key removes the selected feature from the
 * data set and reports a Delete. The selected feature and the drag position are shared across
 * these handlers.
 */
using System.Windows.Forms;
using DotSpatial.Controls;
using DotSpatial.Data;
using Lorvatra.Controls;
using NetTopologySuite.Geometries;

namespace Lorvatra.Editor
{
    /// <summary>
    /// 编辑要素：点击选择要素，拖动其节点（Update），Delete 键删除所选要素（Delete）
    /// </summary>
    public class MoveVertexFunction : SnappableMapFunction
    {
        private IFeature _selectedFeature;

        /// <summary>
        /// 正在拖动的节点的当前位置，未拖动时为 null
        /// </summary>
        private Coordinate _dragVertex;

        /// <summary>
        /// Set once a drag has changed the geometry, so pressing and releasing on a vertex without
        /// moving reports nothing.
        /// </summary>
        private bool _moved;

        public MoveVertexFunction(SvMap map)
            : base(map)
        {
        }

        protected override void OnMouseDown(GeoMouseArgs e)
        {
            if (e.Button != MouseButtons.Left || Layer == null)
            {
                return;
            }

            double tolerance = ToleranceDistance();
            // 按下所选要素的节点：开始拖动
            if (_selectedFeature != null)
            {
                foreach (var vertex in _selectedFeature.Geometry.Coordinates)
                {
                    if (vertex.Distance(e.GeographicLocation) <= tolerance)
                    {
                        // A separate copy is kept, so the value VertexMover compares against is
                        // not one of the coordinates it rewrites.
                        _dragVertex = new Coordinate(vertex.X, vertex.Y);
                        _moved = false;
                        return;
                    }
                }
            }

            // 选择鼠标下最近的要素
            _selectedFeature = null;
            // Starting at the tolerance and using <= keeps the nearest feature in range; when
            // distances are equal, the later feature in the list wins.
            double distance = tolerance;
            foreach (var feature in Layer.DataSet.Features)
            {
                if (feature.Geometry == null)
                {
                    continue;
                }
                // Distance is measured to the whole geometry, not its vertices, so a click inside
                // a polygon (distance 0) or on a line segment selects it.
                double d = feature.Geometry.Distance(feature.Geometry.Factory.CreatePoint(e.GeographicLocation));
                if (d <= distance)
                {
                    distance = d;
                    _selectedFeature = feature;
                }
            }
            Layer.Selection.Clear();
            if (_selectedFeature != null)
            {
                Layer.Selection.Add(_selectedFeature);
            }
            Map.Invalidate();
        }

        protected override void OnMouseMove(GeoMouseArgs e)
        {
            if (_dragVertex == null)
            {
                return;
            }

            // The dragged feature is skipped when snapping, so the vertex cannot snap onto itself
            // or onto the feature's other vertices.
            Coordinate location = Snap(e.GeographicLocation, _selectedFeature);
            // An unchanged position needs no move, and skipping it keeps _moved false for a press
            // and release in place.
            if (location.Equals2D(_dragVertex))
            {
                return;
            }
            // Every vertex equal to the old position moves, so a polygon's first and last points
            // stay together, as do any other vertices of the feature at that spot.
            _selectedFeature.Geometry.Apply(new VertexMover(_dragVertex, location));
            _dragVertex = location;
            _moved = true;
            Map.Invalidate();
        }

        protected override void OnMouseUp(GeoMouseArgs e)
        {
            if (_dragVertex == null)
            {
                return;
            }

            // The release position is applied as a final move before the drag ends.
            OnMouseMove(e);
            _dragVertex = null;
            if (_moved)
            {
                OnShapeFinished(_selectedFeature, EditingType.Update);
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Delete || _selectedFeature == null || Layer == null)
            {
                return;
            }

            // Selection and drag state are cleared first, so later mouse events do not act on the
            // removed feature.
            IFeature feature = _selectedFeature;
            _selectedFeature = null;
            _dragVertex = null;
            Layer.Selection.Clear();
            // 移出要素集时其属性行随之移出属性表，换成同值的新行，保存时仍可读其 sp_id，撤销时可再加入
            object[] values = feature.DataRow == null ? null : feature.DataRow.ItemArray;
            Layer.DataSet.Features.Remove(feature);
            if (values != null)
            {
                feature.DataRow = Layer.DataSet.DataTable.NewRow();
                feature.DataRow.ItemArray = values;
            }
            OnShapeFinished(feature, EditingType.Delete);
        }

        protected override void OnDeactivate()
        {
            _dragVertex = null;
        }

        /// <summary>
        /// 把与 from 重合的节点（含环的首尾节点）移到 to
        /// </summary>
        private class VertexMover : IEntireCoordinateSequenceFilter
        {
            private readonly Coordinate _from;
            private readonly Coordinate _to;

            public VertexMover(Coordinate from, Coordinate to)
            {
                _from = from;
                _to = to;
            }

            /// <summary>
            /// Done is always false, so the filter visits the whole geometry; GeometryChanged being
            /// true makes the geometry refresh derived data such as its envelope.
            /// </summary>
            public bool Done { get { return false; } }

            public bool GeometryChanged { get { return true; } }

            public void Filter(CoordinateSequence seq)
            {
                for (int i = 0; i < seq.Count; i++)
                {
                    if (seq.GetX(i) == _from.X && seq.GetY(i) == _from.Y)
                    {
                        seq.SetX(i, _to.X);
                        seq.SetY(i, _to.Y);
                    }
                }
            }
        }
    }
}
