/*
 * Backs a line-style editor in which each stroke of a line symbolizer appears as one item in
 * GraphicsLayerItems, listed in reverse order so that the first item is the last stroke. The
 * constructor builds the items from the strokes and then subscribes to collection changes. From
 * then on, every add, move, remove, replace or reset of items is mirrored onto Symbolizer.Strokes
 * with the index flipped. A 90-pixel-wide preview image is then redrawn.
 */
using DotSpatial.Symbology;
using Lorvatra;
using System;

namespace ZalvaTia.DataProcess.Controls
{
    public class LineSymbolizerViewModel : FeatureSymbolizerViewModel
    {
        /// <summary>
        /// Re-exposes the base symbolizer typed as ILineSymbolizer; the cast yields null for any
        /// other symbolizer type.
        /// </summary>
        public new ILineSymbolizer Symbolizer
        {
            get => base.Symbolizer as ILineSymbolizer;
            set => base.Symbolizer = value;
        }
        /// <summary>
        /// Because items are stored in reverse stroke order, the last item holds Strokes[0]. It is
        /// null when there are no items.
        /// </summary>
        public StrokeLayerItem FirstGraphicsLayerItem => GraphicsLayerItems.Count > 0 ? GraphicsLayerItems[GraphicsLayerItems.Count - 1] as StrokeLayerItem : null;
        public new StrokeLayerItem SelectedGraphicsLayerItem
        {
            get => base.SelectedGraphicsLayerItem as StrokeLayerItem;
            set => base.SelectedGraphicsLayerItem = value;
        }
        public override System.Drawing.Color FillColor
        {
            get => Symbolizer.GetFillColor();
            set
            {
                Symbolizer.SetFillColor(value);
                OnPropertyChanged(nameof(FillColor));
            }
        }
        public double Width
        {
            get => Symbolizer.GetWidth();
            set
            {
                Symbolizer.SetWidth(value);
                OnPropertyChanged(nameof(Width));
            }
        }

        public LineSymbolizerViewModel(ILineSymbolizer symbolizer, Boolean sync = false) : base(symbolizer, sync)
        {
            for (int i = 0; i < Symbolizer.Strokes.Count; i++)
            {
                IStroke stroke = Symbolizer.Strokes[i];
                var item = new StrokeLayerItem(Symbolizer, stroke) { Sync = sync };
                item.PropertyChanged += GraphicsLayerViewModelItem_PropertyChanged;

                // Stroke 0 is appended and pre-selected, and each later stroke is inserted at the
                // top. So strokes A, B, C give items C, B, A.
                if (i == 0)
                {
                    item.IsSelected = true;
                    GraphicsLayerItems.Add(item);
                }
                else
                {
                    GraphicsLayerItems.Insert(0, item);
                }
            }
            // Subscribed only after the initial items exist, so building them does not add their
            // strokes to Strokes a second time.
            GraphicsLayerItems.CollectionChanged += GraphicsLayerViewModelItems_CollectionChanged;
        }
        private void StrokeLayerViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Preview))
            {
                UpdatePreview();
            }
        }

        protected override void GraphicsLayerViewModelItems_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case System.Collections.Specialized.NotifyCollectionChangedAction.Add:
                    foreach (var newItem in e.NewItems)
                    {
                        var item = newItem as StrokeLayerItem;
                        item.PropertyChanged += GraphicsLayerViewModelItem_PropertyChanged;
                        Symbolizer.Strokes.Add(item.Stroke);
                    }
                    break;
                case System.Collections.Specialized.NotifyCollectionChangedAction.Move:
                    // Item indexes count from the top while stroke indexes count from the bottom,
                    // so item index k maps to stroke index Count-1-k. With 3 strokes, moving an
                    // item to index 0 targets stroke index 2.
                    var toIndex = Symbolizer.Strokes.Count - 1 - e.NewStartingIndex;
                    for (int i = e.OldItems.Count - 1; i >= 0; i--)
                    {
                        var stroke = (e.OldItems[i] as StrokeLayerItem).Stroke;
                        var fromIndex = Symbolizer.Strokes.IndexOf(stroke);
                        if (fromIndex > toIndex)
                        {
                            Symbolizer.Strokes.Remove(stroke);
                            Symbolizer.Strokes.Insert(toIndex, stroke);
                        }
                        else if (fromIndex < toIndex)
                        {
                            // When moving toward the end, the stroke is inserted past the target
                            // and its earlier occurrence removed. For example, A at 0 moving to 2
                            // in [A,B,C] gives [A,B,C,A] and then [B,C,A].
                            Symbolizer.Strokes.Insert(toIndex + 1, stroke);
                            Symbolizer.Strokes.Remove(stroke);
                        }
                    }
                    break;
                case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
                    foreach (var oldItem in e.OldItems)
                    {
                        var item = oldItem as StrokeLayerItem;
                        Symbolizer.Strokes.Remove(item.Stroke);
                    }
                    break;
                case System.Collections.Specialized.NotifyCollectionChangedAction.Replace:
                    for (int i = 0; i < e.NewItems.Count; i++)
                    {
                        // Uses the same flipped index as Move. The new item is also subscribed to,
                        // so its changes reach the item handler.
                        var index = Symbolizer.Strokes.Count - 1 - (e.NewStartingIndex + i);
                        var item = e.NewItems[i] as StrokeLayerItem;
                        item.PropertyChanged += GraphicsLayerViewModelItem_PropertyChanged;
                        Symbolizer.Strokes[index] = item.Stroke;
                    }
                    break;
                case System.Collections.Specialized.NotifyCollectionChangedAction.Reset:
                    // A reset of the items empties the stroke list as well.
                    Symbolizer.Strokes.Clear();
                    break;
            }
            // Every change, including an unrecognized action, ends by redrawing the preview.
            UpdatePreview();
        }

        /// <summary>
        /// Inserting at the top fires the Add case, which appends the new stroke to the end of
        /// Strokes and keeps the reversed order. The new item is then selected.
        /// </summary>
        public override void AddGraphicsLayerViewModelItem(object obj)
        {
            IStroke stroke = new SimpleStroke();
            StrokeLayerItem item = new StrokeLayerItem(Symbolizer, stroke);
            GraphicsLayerItems.Insert(0, item);
            item.IsSelected = true;
        }
        public override void UpdatePreview()
        {
            try
            {
                // The preview is a 90-pixel-wide strip as tall as the line's width rounded up.
                int width = 90;
                // A width of 0, as when the last stroke is removed, makes the Bitmap constructor
                // throw, and the catch then clears Preview.
                int height = (int)Math.Ceiling(Symbolizer.GetWidth());

                using (var bmp = new System.Drawing.Bitmap(width, height))
                {
                    using (var gph = System.Drawing.Graphics.FromImage(bmp))
                    {
                        using (var path = new System.Drawing.Drawing2D.GraphicsPath())
                        {
                            path.AddLine(0, 0, width, 0);

                            var smoothing = Symbolizer.Smoothing;

                            // Smoothing is switched off while drawing into the preview and
                            // restored afterwards.
                            if (smoothing)
                            {
                                Symbolizer.Smoothing = false;
                            }

                            // Shifting the origin down by half the height draws the horizontal
                            // path along the middle of the bitmap.
                            gph.TranslateTransform(0, height / 2f);
                            Symbolizer.DrawPath(gph, path, 1);
                            Symbolizer.Smoothing = smoothing;
                        }
                    }
                    // The bitmap is converted to an image for the view while it is still inside
                    // the using block, before it is disposed.
                    Preview = BitmapHelper.BitmapToBitmapImage(bmp, System.Drawing.Imaging.ImageFormat.Png);
                }
            }
            catch (Exception)
            {
                Preview = null;
            }
        }
    }
}
