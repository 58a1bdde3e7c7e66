/*
 * Runs the map editing panel. After Initialize hands it the owner window, the map and the editable
 * layers, picking a layer in the combo box enables the tools, and Add or Edit binds a new
 * add-shape or move-vertex map function to that layer. Each tool raises ShapeFinished into
 * FinishShape, which merges the edit into _editLayerInfos with at most one record per layer and
 * one editing type per feature. Save writes those records to the feature store of
 * ISvMapVectorLayer layers. Close asks whether to write the records or roll the in-memory features
 * back, then raises Close. Only one tool is held at a time, in _activeFunction, and it is detached
 * whenever the picked layer changes.
 */
using DotSpatial.Controls;
using DotSpatial.Data;
using DotSpatial.Symbology;
using Lorvatra.Controls;
using Lorvatra.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Lorvatra.Editor
{
    /// <summary>
    /// Interaction logic for EditTools.xaml
    /// </summary>
    public partial class EditTools : UserControl
    {
        /// <summary>
        /// Used only when an AddShapeFunction is made.
        /// </summary>
        private Window _owner;

        private SvMap _map;

        /// <summary>
        /// The list the combo box shows; when no layer is picked, the selection of every layer in
        /// it is cleared.
        /// </summary>
        private List<IFeatureLayer> _layers;
        /// <summary>
        /// The layer the next tool is bound to; while it is null, Edit and Add do nothing.
        /// </summary>
        private IFeatureLayer _activeLayer;
        /// <summary>
        /// The one tool this control has put on the map, or null; Select only deactivates it, so it
        /// stays here and in MapFunctions, and Edit or Add of the same kind reactivates it.
        /// </summary>
        private SnappableMapFunction _activeFunction;

        /// <summary>
        /// Pending edits since the last save or rollback; only FinishShape adds to it, and SaveEdit
        /// and ResumeEdit both empty it.
        /// </summary>
        private List<EditLayerInfo> _editLayerInfos;

        public event EventHandler Close;
        public event ShapeFinishedEvent ShapeFinished;

        public EditTools()
        {
            InitializeComponent();

            selectBtn.Click += SelectBtn_Click;
            addBtn.Click += AddBtn_Click;
            editBtn.Click += EditBtn_Click;
            saveBtn.Click += SaveBtn_Click;
            closeBtn.Click += CloseBtn_Click;

            layersCBox.SelectionChanged += VectorLayersCBox_SelectionChanged;
            snapCheckBox.Checked += SnapCheckBox_Checked;
            snapCheckBox.Unchecked += SnapCheckBox_Checked;

            _editLayerInfos = new List<EditLayerInfo>();

            // This must be subscribed before any tool is made: each tool is given the handler list
            // ShapeFinished holds at that moment, so FinishShape is what the tools call.
            this.ShapeFinished += FinishShape;
        }

        /// <summary>
        /// Must run before any button is used, because the handlers read _map and _layers.
        /// </summary>
        public void Initialize(Window owner, SvMap map, List<IFeatureLayer> layers)
        {
            _owner = owner;
            _map = map;
            _layers = layers;

            layersCBox.ItemsSource = _layers;
        }

        private void SelectBtn_Click(object sender, RoutedEventArgs e)
        {
            // The tool is deactivated but not removed, and map clicks then go to the Info mode.
            if (_activeFunction != null)
            {
                _activeFunction.Deactivate();
            }
            _map.FunctionMode = FunctionMode.Info;
        }

        private void SnapCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            if (_activeFunction != null)
            {
                // Wired to both Checked and Unchecked, so the active tool follows the box; tools
                // made later read the box in SetSnapLayers.
                _activeFunction.DoSnapping = snapCheckBox.IsChecked.Value;
            }
        }

        private void EditBtn_Click(object sender, RoutedEventArgs e)
        {
            if (_map == null)
            {
                return;
            }

            if (_activeLayer == null)
            {
                return;
            }

            // 编辑按钮已经选择了选择要素的工具，直接激活
            if (_activeFunction != null
                && _activeFunction is MoveVertexFunction)
            {
                // The reused tool is still on _activeLayer, because a layer change sets
                // _activeFunction to null.
                _activeFunction.Activate();
                return;
            }

            // Only a new tool sets this mode and the hand cursor; the reuse path above leaves them
            // unchanged.
            _map.FunctionMode = FunctionMode.Label;
            _map.Cursor = System.Windows.Forms.Cursors.Hand;

            // 现用的编辑工具不是选择要素的工具，取消现有的参与，也从MapFunction集合中移除
            if (_activeFunction != null
                && !(_activeFunction is MoveVertexFunction))
            {
                // After the earlier return, any tool that reaches this point is not a move-vertex
                // tool, so it is always taken off the map.
                _activeFunction.Deactivate();
                if (_map.MapFunctions.Contains(_activeFunction))
                {
                    _map.MapFunctions.Remove(_activeFunction);
                }
            }

            MoveVertexFunction func = new MoveVertexFunction(_map);
            func.Name = "MoveVertex";
            func.Layer = _activeLayer;
            func.ShapeFinished += this.ShapeFinished;

            // Snap settings are applied before Activate, so the tool starts with the checkbox's
            // current snapping state.
            SetSnapLayers(func);

            _activeFunction = func;
            _map.MapFunctions.Add(_activeFunction);
            _activeFunction.Activate();
        }

        /// <summary>
        /// Merges one tool edit into _editLayerInfos, reading only the first feature record of the
        /// event; features are matched by reference, since == on an interface type compares
        /// references.
        /// </summary>
        private void FinishShape(object sender, ShapeFinishedEventArgs e)
        {
            EditLayerInfo tempInfo = null;
            EditFeatureInfo tempFeatureInfo = null;

            // 获取图层编辑信息
            var layerInfos = _editLayerInfos.Where(x => x.Layer == e.EditInfo.Layer);
            // A layer never gets two records, because only this method adds them, and only when
            // the layer has none yet.
            if (layerInfos.Count() > 0)
            {
                tempInfo = layerInfos.First();
                var featureInfos = tempInfo.FeatureInfos.Where(x => x.Feature == e.EditInfo.FeatureInfos[0].Feature);
                if (featureInfos.Count() > 0)
                {
                    tempFeatureInfo = featureInfos.First();
                }
            }

            // 无编辑记录
            if (tempInfo == null)
            {
                // 记录此次编辑
                _editLayerInfos.Add(e.EditInfo);
                // The whole event record is kept here, with all its feature records, while the
                // branch below keeps only the first.
                return;
            }

            // 有该图层编辑记录
            // 该图层没有针对该要素编辑记录
            if (tempFeatureInfo == null)
            {
                // 记录此次编辑
                tempInfo.FeatureInfos.Add(e.EditInfo.FeatureInfos[0]);
                return;
            }

            // 存在以前的编辑
            // 存在该要素以前的编辑
            EditFeatureInfo fi = e.EditInfo.FeatureInfos[0];

            // Example: a feature added and then deleted before saving becomes None, so SaveEdit
            // writes nothing for it and ResumeEdit does not touch it; one updated and then deleted
            // becomes Delete. Every other pair keeps the earlier type, so an added feature that is
            // later moved is still saved as an Add, with the geometry the shared feature object
            // holds at save time.
            switch (tempFeatureInfo.EditingType)
            {
                case EditingType.Add:
                    switch (fi.EditingType)
                    {
                        case EditingType.Delete:
                            tempFeatureInfo.EditingType = EditingType.None;
                            break;
                    }
                    break;
                case EditingType.Update:
                    switch (fi.EditingType)
                    {
                        case EditingType.Delete:
                            tempFeatureInfo.EditingType = EditingType.Delete;
                            break;
                    }
                    break;
                case EditingType.Delete:
                    break;
            }
        }

        private void SaveBtn_Click(object sender, RoutedEventArgs e)
        {
            // 保存编辑
            SaveEdit();
        }

        private void VectorLayersCBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // 选择编辑的图层
            _activeLayer = layersCBox.SelectedItem as IFeatureLayer;

            // The active tool works on the old layer: it is detached from the map, so the next
            // Edit or Add makes its tool on the picked layer.
            if (_activeFunction != null)
            {
                _activeFunction.Deactivate();
                if (_map.MapFunctions.Contains(_activeFunction))
                {
                    _map.MapFunctions.Remove(_activeFunction);
                }
                _activeFunction = null;
            }

            if (_activeLayer != null)
            {
                toolsPanel.IsEnabled = true;
            }
            else
            {
                toolsPanel.IsEnabled = false;
                foreach (var layer in _layers)
                {
                    layer.Selection.Clear();
                }
            }
        }

        /// <summary>
        /// Writes each pending record to its layer's store, then drops all records, including those
        /// of layers that are not ISvMapVectorLayer and were skipped; None records match no case
        /// and are not written.
        /// </summary>
        private void SaveEdit()
        {
            foreach (var layerInfo in _editLayerInfos)
            {
                ISvMapVectorLayer svLayer = layerInfo.Layer as ISvMapVectorLayer;
                if (svLayer == null)
                {
                    continue;
                }

                foreach (var featureInfo in layerInfo.FeatureInfos)
                {
                    // The index is the feature's position in the store as it stands before this
                    // write, found by its sp_id, so a deleted feature that has left the in-memory
                    // list is found too.
                    int index = FeatureStore.IndexOf(svLayer.DataSet.Velritix, featureInfo.Feature);
                    switch (featureInfo.EditingType)
                    {
                        // This branch does not use the index.
                        case EditingType.Add:
                            svLayer.DataSet.Velritix.AddFeature(featureInfo.Feature);
                            break;
                        case EditingType.Delete:
                            svLayer.DataSet.Velritix.RemoveAt(index);
                            break;
                        case EditingType.Update:
                            svLayer.DataSet.Velritix.EditGeometry(index, featureInfo.Feature.Geometry);
                            break;
                    }
                }
            }

            _editLayerInfos.Clear();
        }

        /// <summary>
        /// Undoes pending edits in the layers' in-memory feature lists, not in the store: an added
        /// feature is removed and a deleted one is put back. At a layer's first Update record the
        /// data set reloads its features and the rest of that layer's records are skipped; records
        /// listed before it have already been undone one by one.
        /// </summary>
        private void ResumeEdit()
        {
            foreach (var layerInfo in _editLayerInfos)
            {
                ISvMapVectorLayer svLayer = layerInfo.Layer as ISvMapVectorLayer;
                if (svLayer == null)
                {
                    continue;
                }

                foreach (var featureInfo in layerInfo.FeatureInfos)
                {
                    if (featureInfo.EditingType == EditingType.Update)
                    {
                        svLayer.DataSet.ReLoadFeatures(false);
                        svLayer.Invalidate();
                        break;
                    }

                    switch (featureInfo.EditingType)
                    {
                        case EditingType.Add:
                            layerInfo.Layer.DataSet.Features.Remove(featureInfo.Feature);
                            break;
                        case EditingType.Delete:
                            layerInfo.Layer.DataSet.Features.Add(featureInfo.Feature);
                            break;
                    }
                    // Redraws after each record, None records included.
                    svLayer.Invalidate();
                }
            }

            _editLayerInfos.Clear();
        }

        private void CloseBtn_Click(object sender, RoutedEventArgs e)
        {
            // With no layer picked, Close fires at once and any pending records stay in
            // _editLayerInfos.
            if (layersCBox.SelectedIndex == -1)
            {
                Close?.Invoke(sender, e);
            }
            else
            {
                // Clearing the selection first also disables the tools, detaches the active tool
                // from the map and clears every layer's selection through the SelectionChanged
                // handler, so no further edits arrive while the records are written or rolled
                // back. A second Close press then sees index -1 and closes without asking again.
                layersCBox.SelectedIndex = -1;

                // By this point the edit tool has already been detached, and the map is left in
                // Pan mode.
                _map.FunctionMode = FunctionMode.Pan;
                if (MessageBox.Show("是否保存编辑？", "掌图桌面端", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    SaveEdit();
                }
                else
                {
                    ResumeEdit();
                }

                Close?.Invoke(sender, e);
            }
        }

        /// <summary>
        /// Follows the same flow as EditBtn_Click, but makes an AddShapeFunction, which also
        /// receives the owner window.
        /// </summary>
        private void AddBtn_Click(object sender, RoutedEventArgs e)
        {
            if (_map == null)
            {
                return;
            }

            if (_activeLayer == null)
            {
                return;
            }

            // 添加按钮已经选择了添加要素的工具，直接激活
            if (_activeFunction != null
                && _activeFunction is AddShapeFunction)
            {
                // The reused tool is still on _activeLayer, because a layer change sets
                // _activeFunction to null.
                _activeFunction.Activate();
                return;
            }

            _map.FunctionMode = FunctionMode.Label;
            _map.Cursor = System.Windows.Forms.Cursors.Hand;

            // 现用的编辑工具不是添加要素的工具，取消现有的参与，也从MapFunction集合中移除
            if (_activeFunction != null
                && !(_activeFunction is AddShapeFunction))
            {
                _activeFunction.Deactivate();
                if (_map.MapFunctions.Contains(_activeFunction))
                {
                    _map.MapFunctions.Remove(_activeFunction);
                }
            }

            AddShapeFunction func = new AddShapeFunction(_owner, _map);
            func.Name = "AddShape";
            func.Layer = _activeLayer;
            func.ShapeFinished += this.ShapeFinished;

            SetSnapLayers(func);

            _activeFunction = func;
            _map.MapFunctions.Add(_activeFunction);
            _activeFunction.Activate();
        }

        /// <summary>
        /// 设置参与捕捉的图层
        /// </summary>
        /// <param name="func"></param>
        private void SetSnapLayers(SnappableMapFunction func)
        {
            // Called for each new tool before it is activated; the vector layer list is read from
            // the map at that moment, so this call adds no layers put on the map later.
            func.DoSnapping = snapCheckBox.IsChecked.Value;

            // 捕捉地图中的所有矢量图层
            var layers = _map.GetSvMapVectorLayers(null);
            foreach (var layer in layers)
            {
                func.AddLayerToSnap(layer);
            }
        }
    }
}
