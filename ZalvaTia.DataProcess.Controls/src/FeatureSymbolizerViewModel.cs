/*
 * Backs a symbol-editing dialog for point, line or polygon symbolizers and leaves the
 * type-specific editing to subclasses. The constructor edits either the passed symbolizer in place
 * (sync) or a copy of it. Apply and Confirm push the working symbolizer's properties back onto the
 * original, while Cancel only sets the owner's DialogResult. The view model listens to its own
 * PropertyChanged, so setting almost any property redraws the Preview bitmap and, in sync mode,
 * invalidates the map frame of the original. GraphicsLayerViewModelItem_PropertyChanged tracks
 * which layer item is selected and when an item's preview changes, and the commands reorder or
 * delete items in GraphicsLayerItems.
 */
using DotSpatial.Data;
using DotSpatial.Serialization;
using DotSpatial.Symbology;
using FirstFloor.ModernUI.Windows.Controls;
using Microsoft.Win32;
using Lorvatra;
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Collections.Generic;

namespace ZalvaTia.DataProcess.Controls
{
    public abstract class FeatureSymbolizerViewModel : BaseViewModel, IPreview, INotifyPropertyChanged
    {
        /// <summary>
        /// When true, Symbolizer is the caller's own object rather than a copy, so edits reach the
        /// original immediately.
        /// </summary>
        private bool _sync;
        public bool Sync
        {
            get { return _sync; }
            set
            {
                _sync = value;
                // This notification reaches FeatureSymbolizerViewModel_PropertyChanged, which
                // redraws the preview and, if the new value is true, invalidates the map frame.
                OnPropertyChanged("Sync");
            }
        }

        /// <summary>
        /// Preview bitmap size in pixels. Changing either dimension redraws the preview at the new
        /// size through the view model's own PropertyChanged handler.
        /// </summary>
        private int _previewWidth = 56;
        public int PreviewWidth
        {
            get { return _previewWidth; }
            set
            {
                _previewWidth = value;
                OnPropertyChanged("PreviewWidth");
            }
        }

        private int _previewHeight = 36;
        public int PreviewHeight
        {
            get { return _previewHeight; }
            set
            {
                _previewHeight = value;
                OnPropertyChanged("PreviewHeight");
            }
        }

        /// <summary>
        /// The symbolizer handed to the constructor. Apply writes the edited values back into it,
        /// and in sync mode it is the same object as _symbolizer.
        /// </summary>
        private IFeatureSymbolizer _originSymbolizer;
        private IFeatureSymbolizer _symbolizer;
        public IFeatureSymbolizer Symbolizer
        {
            get { return _symbolizer; }
            set
            {
                _symbolizer = value;
                OnPropertyChanged("Symbolizer");
            }
        }

        /// <summary>
        /// Falls back to Point when Symbolizer is none of the three kinds, which includes when it
        /// is null.
        /// </summary>
        public FeatureType FeatureType
        {
            get
            {
                FeatureType featureType = FeatureType.Point;
                if (Symbolizer is IPointSymbolizer)
                {
                    featureType = FeatureType.Point;
                }
                else if (Symbolizer is ILineSymbolizer)
                {
                    featureType = FeatureType.Line;
                }
                else if (Symbolizer is IPolygonSymbolizer)
                {
                    featureType = FeatureType.Polygon;
                }
                return featureType;
            }
        }

        public abstract System.Drawing.Color FillColor { get; set; }

        private BitmapImage _preview;
        public BitmapImage Preview
        {
            get { return _preview; }
            set
            {
                _preview = value;
                OnPropertyChanged("Preview");
            }
        }

        /// <summary>
        /// Returns the item at the highest index, or null when the collection is empty.
        /// </summary>
        public GraphicsLayerItem FirstGraphicsLayerItem
        {
            get
            {
                if (GraphicsLayerItems.Count <= 0)
                {
                    return null;
                }

                return GraphicsLayerItems[GraphicsLayerItems.Count - 1];
            }
        }

        private ObservableCollection<GraphicsLayerItem> _graphicsLayerItems;
        public ObservableCollection<GraphicsLayerItem> GraphicsLayerItems
        {
            get { return _graphicsLayerItems; }
            set
            {
                _graphicsLayerItems = value;
                OnPropertyChanged("GraphicsLayerItems");
            }
        }

        private GraphicsLayerItem _selectedGraphicsLayerItem;
        public GraphicsLayerItem SelectedGraphicsLayerItem
        {
            get { return _selectedGraphicsLayerItem; }
            set
            {
                _selectedGraphicsLayerItem = value;
                OnPropertyChanged("SelectedGraphicsLayerItem");
            }
        }

        public DelegateCommand AddGraphicsLayerViewModelItemCmd { get; set; }
        public DelegateCommand RemoveSelectedGraphicsLayerViewModelItemsCmd { get; set; }
        public DelegateCommand UpSelectedGraphicsLayerViewModelItemCmd { get; set; }
        public DelegateCommand DownSelectedGraphicsLayerViewModelItemCmd { get; set; }

        public DelegateCommand ConfirmCmd { get; set; }
        public DelegateCommand CancelCmd { get; set; }
        public DelegateCommand ApplyCmd { get; set; }

        /// <summary>
        /// The sync argument decides whether edits go straight into symbolizer or into a copy made
        /// with Copy(). With a copy, Cancel leaves the caller's symbolizer untouched.
        /// </summary>
        public FeatureSymbolizerViewModel(IFeatureSymbolizer symbolizer, bool sync = false)
        {
            // Subscribed first so that any later property set on this instance triggers a preview
            // redraw.
            this.PropertyChanged += FeatureSymbolizerViewModel_PropertyChanged;
            AddGraphicsLayerViewModelItemCmd = new DelegateCommand()
            {
                ExecuteCommand = AddGraphicsLayerViewModelItem,
            };
            RemoveSelectedGraphicsLayerViewModelItemsCmd = new DelegateCommand()
            {
                ExecuteCommand = RemoveSelectedGraphicsLayerViewModelItems,
            };
            UpSelectedGraphicsLayerViewModelItemCmd = new DelegateCommand()
            {
                ExecuteCommand = UpSelectedGraphicsLayerViewModelItem,
            };
            DownSelectedGraphicsLayerViewModelItemCmd = new DelegateCommand()
            {
                ExecuteCommand = DownSelectedGraphicsLayerViewModelItem,
            };

            ConfirmCmd = new DelegateCommand()
            {
                ExecuteCommand = Confirm
            };
            CancelCmd = new DelegateCommand()
            {
                ExecuteCommand = Cancel
            };
            ApplyCmd = new DelegateCommand()
            {
                ExecuteCommand = Apply
            };

            // Fields are assigned directly rather than through the properties, so no change
            // notification, redraw or map invalidation fires while the object is only half built.
            this._sync = sync;
            _originSymbolizer = symbolizer;
            if (this._sync)
            {
                _symbolizer = _originSymbolizer;
            }
            else
            {
                _symbolizer = _originSymbolizer.Copy();
            }

            _graphicsLayerItems = new ObservableCollection<GraphicsLayerItem>();
            // Renders the first preview explicitly, because no property notification has fired
            // yet.
            UpdatePreview();
        }

        private void SelectedGraphicsLayerViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            SelectedGraphicsLayerItem.UpdatePreview();
            UpdatePreview();
        }

        protected abstract void GraphicsLayerViewModelItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e);

        protected void GraphicsLayerViewModelItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "IsSelected":
                    var gLayerItem = sender as GraphicsLayerItem;
                    // Deselecting an item does not clear SelectedGraphicsLayerItem; only an item
                    // that becomes selected replaces it.
                    if (gLayerItem.IsSelected)
                    {
                        SelectedGraphicsLayerItem = gLayerItem;
                        return;
                    }
                    break;
                // One item's preview changed, so the combined symbol preview is rebuilt.
                case "Preview":
                    UpdatePreview();
                    break;
                default: break;
            }
        }

        /// <summary>
        /// Preview is excluded because UpdatePreview sets Preview, which would otherwise call back
        /// into it endlessly. Changes to the selection or the Owner do not alter the drawing.
        /// </summary>
        private void FeatureSymbolizerViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "Preview":
                case "SelectedGraphicsLayerItem":
                case "Owner":
                    break;

                default:
                    if (Sync)
                    {
                        // In sync mode the original itself is being edited, so its map frame is
                        // invalidated to show the change. When no parent frame is found, the call
                        // is skipped.
                        _originSymbolizer.ParentMapFrame()?.Invalidate();
                    }
                    UpdatePreview();
                    break;
            }
        }

        /// <summary>
        /// In sync mode source and target are the same object, so this copies the symbolizer onto
        /// itself.
        /// </summary>
        private void Apply(object obj)
        {
            _originSymbolizer.CopyProperties(Symbolizer);
        }

        /// <summary>
        /// Closes without calling Apply. In non-sync mode the edits stay on the copy, and the
        /// original keeps its old values.
        /// </summary>
        private void Cancel(object obj)
        {
            if (Owner != null)
            {
                Owner.DialogResult = false;
            }
        }

        private void Confirm(object obj)
        {
            // Applied before the result is set, so a true DialogResult comes with an already
            // updated original.
            Apply(null);
            if (Owner != null)
            {
                Owner.DialogResult = true;
            }
        }

        /// <summary>
        /// Moves the selected item one place toward the end; the last item stays where it is.
        /// </summary>
        public virtual void DownSelectedGraphicsLayerViewModelItem(object obj)
        {
            if (SelectedGraphicsLayerItem != null)
            {
                var index = GraphicsLayerItems.IndexOf(SelectedGraphicsLayerItem);
                if (index < GraphicsLayerItems.Count - 1)
                {
                    GraphicsLayerItems.Move(index, index + 1);
                }
            }
        }

        /// <summary>
        /// Moves the selected item one place toward the start; the item at index 0 stays where it
        /// is.
        /// </summary>
        public virtual void UpSelectedGraphicsLayerViewModelItem(object obj)
        {
            if (SelectedGraphicsLayerItem != null)
            {
                var index = GraphicsLayerItems.IndexOf(SelectedGraphicsLayerItem);
                if (index > 0)
                {
                    GraphicsLayerItems.Move(index, index - 1);
                }
            }
        }

        /// <summary>
        /// Needs a current selection to start. After the user answers Yes in the confirmation
        /// dialog, it removes every item whose IsSelected is true, which can be more than the
        /// single SelectedGraphicsLayerItem.
        /// </summary>
        public virtual void RemoveSelectedGraphicsLayerViewModelItems(object obj)
        {
            if (SelectedGraphicsLayerItem != null)
            {
                MessageBoxResult dialogResult = ModernDialog.ShowMessage("是否删除选中的项？", "删除确认              ", MessageBoxButton.YesNo, Owner);
                if (dialogResult == MessageBoxResult.Yes)
                {
                    // ToList takes a snapshot so the collection is not modified while the Where
                    // query is still enumerating it. The loop then removes the snapshot's items
                    // from last to first.
                    var selecteds = GraphicsLayerItems.Where(x => x.IsSelected).ToList();
                    for (int i = selecteds.Count - 1; i >= 0; i--)
                    {
                        GraphicsLayerItems.Remove(selecteds[i]);
                    }
                }
            }
        }

        public abstract void AddGraphicsLayerViewModelItem(object obj);

        public virtual void UpdatePreview()
        {
            // Any failure while drawing or converting is swallowed, and Preview keeps its previous
            // image.
            try
            {
                using (Bitmap bitmap = new Bitmap(PreviewWidth, PreviewHeight))
                {
                    using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(bitmap))
                    {
                        var drawR = new System.Drawing.Rectangle(0, 0, PreviewWidth, PreviewHeight);
                        if (Symbolizer is IPointSymbolizer)
                        {
                            // A point symbol is drawn at its own size, rounded up and centred. For
                            // example, a size of 10.2 × 10.2 on the default 56 × 36 canvas becomes
                            // 11 × 11 at (22, 12).
                            var size = ((Symbolizer as IPointSymbolizer).GetSize());
                            var width = (int)Math.Ceiling(size.Width);
                            var height = (int)Math.Ceiling(size.Height);
                            var startX = (PreviewWidth - width) / 2;
                            var startY = (PreviewHeight - height) / 2;
                            drawR = new System.Drawing.Rectangle(startX, startY, width, height);

                        }
                        else if (Symbolizer is ILineSymbolizer)
                        {
                            var marginX = 5;
                            // A line gets a 5-pixel inset at the left and right at full height; on
                            // the default 56 × 36 canvas this is (5, 0, 46, 36).
                            drawR = new System.Drawing.Rectangle(marginX, 0, PreviewWidth - 2 * marginX, PreviewHeight);
                        }
                        else if (Symbolizer is IPolygonSymbolizer)
                        {
                            var marginX = 5;
                            var marginY = 5;
                            // A polygon gets a 5-pixel inset on all sides; on the default canvas
                            // this is (5, 5, 46, 26).
                            drawR = new System.Drawing.Rectangle(marginX, marginY, PreviewWidth - 2 * marginX, PreviewHeight - 2 * marginY);
                        }
                        // Any other symbolizer kind draws into the whole bitmap.
                        Symbolizer.Draw(graphics, drawR);
                    }
                    // Setting Preview notifies the view. The view model's own handler ignores this
                    // property, so it does not call back into this method.
                    Preview = BitmapHelper.BitmapToBitmapImage(bitmap, System.Drawing.Imaging.ImageFormat.Png);
                }
            }
            catch { }
        }

    }
}
