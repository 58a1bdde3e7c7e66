/*
 * Presents a point symbolizer's symbols as an editable layer list and renders a preview of the
 * combined symbol. GraphicsLayerItems holds one SymbolLayerItem per symbol in reverse order, so
 * the top of the list is the last entry in Symbolizer.Symbols. The collection-change handler maps
 * each add, move, remove, replace and reset back onto Symbols with that reversal and then redraws
 * the preview. Size, Width, Height and FillColor read and write the symbolizer directly.
 */
using DotSpatial.Symbology;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZalvaTia.DataProcess.Controls
{
    /// <summary>
    /// 点要素符号分类器ViewModel
    /// </summary>
    public class PointSymbolizerViewModel : FeatureSymbolizerViewModel
    {
        #region # 字段及属性

        #region - Symbolizer -

        /// <summary>
        /// 要素符号分类器
        /// </summary>
        public IPointSymbolizer Symbolizer
        {
            get { return base.Symbolizer as IPointSymbolizer; }
            set { base.Symbolizer = value; }
        }

        #endregion

        #region - GraphicsLayerItems -

        /// <summary>
        /// 绘图层项集合第一个样本（即背景样本）
        /// </summary>
        public SymbolLayerItem FirstGraphicsLayerItem
        {
            get
            {
                // Because the list is reversed, its last item wraps Symbols[0], the bottom symbol;
                // an empty list gives null.
                if (GraphicsLayerItems.Count <= 0)
                {
                    return null;
                }
                return GraphicsLayerItems[GraphicsLayerItems.Count - 1] as SymbolLayerItem;
            }
        }
        /// <summary>
        /// 选中的绘图层项
        /// </summary>
        public new SymbolLayerItem SelectedGraphicsLayerItem
        {
            // Hides the base property with a typed view; a selection of another item type reads as
            // null.
            get { return base.SelectedGraphicsLayerItem as SymbolLayerItem; }
            set { base.SelectedGraphicsLayerItem = value; }
        }

        #endregion

        public override System.Drawing.Color FillColor
        {
            get
            {
                return Symbolizer.GetFillColor();
            }
            set
            {
                Symbolizer.SetFillColor(value);
                OnPropertyChanged("FillColor");
            }
        }

        public double Size
        {
            get
            {
                // Size reports the larger side, e.g. a 10 by 6 symbol reads 10, while setting it
                // makes every side equal to the value.
                return Math.Max(Width, Height);
            }
            set
            {
                Symbolizer.SetSize(new DotSpatial.Symbology.Size2D(value, value));
                OnPropertyChanged("Size");
            }
        }

        public double Width
        {
            get
            {
                return Symbolizer.GetSize().Width;
            }
            set
            {
                // Every symbol layer gets the same width, while the getter reads the symbolizer's
                // combined size.
                foreach (var layer in Symbolizer.Symbols)
                {
                    layer.Size.Width = value;
                }
                OnPropertyChanged("Width");
            }
        }

        public double Height
        {
            get
            {
                return Symbolizer.GetSize().Height;
            }
            set
            {
                foreach (var layer in Symbolizer.Symbols)
                {
                    layer.Size.Height = value;
                }
                OnPropertyChanged("Height");
            }
        }

        #endregion

        public PointSymbolizerViewModel(IPointSymbolizer symbolizer, bool sync = false)
            : base(symbolizer, sync)
        {
            // 绘图层项（倒序处理）
            for (int i = 0; i < Symbolizer.Symbols.Count; i++)
            {
                // Symbols[0] is added and each later symbol inserted at the top, so Symbols
                // [A,B,C] become items [C,B,A], and A, the bottom symbol, starts selected.
                ISymbol item = Symbolizer.Symbols[i];
                SymbolLayerItem layerItem = new SymbolLayerItem(Symbolizer, item) { Sync = sync };
                layerItem.PropertyChanged += GraphicsLayerViewModelItem_PropertyChanged;
                if (i == 0)
                {
                    GraphicsLayerItems.Add(layerItem);
                    layerItem.IsSelected = true;
                }
                else
                    GraphicsLayerItems.Insert(0, layerItem);
            }
            // Subscribed only after the initial fill, so building the list does not append each
            // symbol to Symbols a second time through the Add case.
            GraphicsLayerItems.CollectionChanged += GraphicsLayerViewModelItems_CollectionChanged;
        }

        #region ## 重写方法

        #region - GraphicsLayerItems -

        /// <summary>
        /// 绘图层项集合对象属性变化事件
        /// </summary>
        /// <param name="sender">事件发送者</param>
        /// <param name="e">事件数据</param>
        protected override void GraphicsLayerViewModelItems_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                // 添加项
                case System.Collections.Specialized.NotifyCollectionChangedAction.Add:
                    // New items are hooked for property changes and their symbol appended to the
                    // end of Symbols, which matches the reversed order when the item is inserted
                    // at the top of the list, as AddGraphicsLayerViewModelItem does.
                    foreach (var item in e.NewItems)
                    {
                        (item as SymbolLayerItem).PropertyChanged += GraphicsLayerViewModelItem_PropertyChanged;
                        Symbolizer.Symbols.Add((item as SymbolLayerItem).Symbol);
                    }
                    break;
                // 移动项
                case System.Collections.Specialized.NotifyCollectionChangedAction.Move:
                    // The list index is mirrored into Symbols, e.g. with 3 symbols a move to list
                    // index 0 targets Symbols index 2; a symbol already there stays put, otherwise
                    // it is removed and reinserted at that index.
                    int index = Symbolizer.Symbols.Count - 1 - e.NewStartingIndex;
                    for (int i = e.OldItems.Count - 1; i >= 0; i--)
                    {
                        var item = e.OldItems[i] as SymbolLayerItem;
                        int j = Symbolizer.Symbols.IndexOf(item.Symbol);
                        if (j > index)
                        {
                            Symbolizer.Symbols.Remove(item.Symbol);
                            Symbolizer.Symbols.Insert(index, item.Symbol);
                        }
                        else if (j < index)
                        {
                            Symbolizer.Symbols.Remove(item.Symbol);
                            Symbolizer.Symbols.Insert(index, item.Symbol);
                        }
                    }
                    break;
                // 移除项
                case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
                    foreach (var item in e.OldItems)
                    {
                        var symbolitem = item as SymbolLayerItem;
                        // Symbols are removed by reference, so no index mapping is needed.
                        Symbolizer.Symbols.Remove(symbolitem.Symbol);
                    }
                    break;
                // 替换项
                case System.Collections.Specialized.NotifyCollectionChangedAction.Replace:
                    for (int i = 0; i < e.NewItems.Count; i++)
                    {
                        // The new symbol goes to the reversed index, as in Move.
                        int itemindex = Symbolizer.Symbols.Count - 1 - (e.NewStartingIndex + i);
                        var item = e.NewItems[i] as SymbolLayerItem;
                        item.PropertyChanged += GraphicsLayerViewModelItem_PropertyChanged;
                        // E.g. with 3 symbols, replacing list item 0 overwrites Symbols[2].
                        Symbolizer.Symbols[itemindex] = item.Symbol;
                    }
                    break;
                // 重置
                case System.Collections.Specialized.NotifyCollectionChangedAction.Reset:
                    // A reset empties Symbols to match the cleared list.
                    Symbolizer.Symbols.Clear();
                    break;
            }
            // 更新预览
            UpdatePreview();
        }
        /// <summary>
        /// 添加绘图层项
        /// </summary>
        /// <param name="obj">要添加的绘图层项</param>
        public override void AddGraphicsLayerViewModelItem(object obj)
        {
            // A default simple symbol goes to the top of the list, which the Add case turns into
            // the last entry of Symbols, and becomes the selection.
            ISymbol symbol = new SimpleSymbol();
            SymbolLayerItem item = new SymbolLayerItem(Symbolizer, symbol);
            GraphicsLayerItems.Insert(0, item);
            item.IsSelected = true;
        }

        #endregion

        #region - 渲染预览 -

        /// <summary>
        /// 更新预览
        /// </summary>
        public override void UpdatePreview()
        {
            try
            {
                // The bitmap is the combined symbol size rounded up plus the widest rounded-up
                // outline of any simple or picture symbol, e.g. size 10.2 by 8 with a 1.5 outline
                // gives 13 by 10.
                Size2D size = Symbolizer.GetSize();
                int width = (int)Math.Ceiling(size.Width);
                int height = (int)Math.Ceiling(size.Height);
                int sizeFix = 0;
                foreach (var symbol in Symbolizer.Symbols)
                {
                    switch (symbol.SymbolType)
                    {
                        case SymbolType.Simple:
                            sizeFix = Math.Max(sizeFix, (int)Math.Ceiling((symbol as ISimpleSymbol).OutlineWidth));
                            break;
                        case SymbolType.Picture:
                            sizeFix = Math.Max(sizeFix, (int)Math.Ceiling((symbol as IPictureSymbol).OutlineWidth));
                            break;
                        // Character and custom symbols add no margin.
                        case SymbolType.Character:
                            break;
                        case SymbolType.Custom:
                            break;
                    }
                }
                using (System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(width + sizeFix, height + sizeFix))
                {
                    using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bmp))
                    {
                        System.Drawing.Rectangle rectangle = new System.Drawing.Rectangle(0, 0, bmp.Width, bmp.Height);
                        // Smoothing is switched off for this draw and restored straight after, so
                        // the symbolizer keeps its own setting.
                        bool needSmoothing = Symbolizer.Smoothing;
                        if (needSmoothing)
                        {
                            Symbolizer.Smoothing = false;
                        }
                        // The origin moves to the bitmap center, e.g. (6.5, 5) for 13 by 10, so a
                        // symbol drawn at the origin lands in the middle.
                        g.TranslateTransform(bmp.Width / 2f, bmp.Height / 2f);
                        Symbolizer.Draw(g, 1);
                        Symbolizer.Smoothing = needSmoothing;
                    }
                    // Converted to PNG inside the using block, before the bitmap is disposed.
                    Preview = Lorvatra.BitmapHelper.BitmapToBitmapImage(bmp, System.Drawing.Imaging.ImageFormat.Png);
                }
            }
            catch (Exception)
            {
                // With no symbols left the size is 0 and the bitmap cannot be made; the preview
                // is cleared rather than keep showing the removed symbols.
                Preview = null;
            }
        }
        #endregion

        #endregion
    }
}
