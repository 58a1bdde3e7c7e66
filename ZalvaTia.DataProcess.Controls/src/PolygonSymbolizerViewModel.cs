/*
 * Presents a polygon symbolizer's fill patterns as an editable layer list of PatternLayerItem
 * objects and renders a fixed-size preview of the whole polygon symbol. The list holds the
 * patterns in reverse order of Symbolizer.Patterns, and the collection-change handler mirrors each
 * list change onto Patterns with that reversal, then redraws. FillColor, OutlineColor and
 * OutlineWidth pass straight through to the symbolizer and its outline symbolizer.
 */
using DotSpatial.Symbology;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace ZalvaTia.DataProcess.Controls
{
    /// <summary>
    /// Pattern类型要素符号分类器ViewModel
    /// </summary>
    public class PolygonSymbolizerViewModel : FeatureSymbolizerViewModel
    {
        #region # 字段及属性

        #region - Symbolizer -

        /// <summary>
        /// 要素符号分类器
        /// </summary>
        public IPolygonSymbolizer Symbolizer
        {
            get { return base.Symbolizer as IPolygonSymbolizer; }
            set { base.Symbolizer = value; }
        }

        #endregion

        #region - GraphicsLayerItems -

        /// <summary>
        /// 绘图层项集合第一个样本（即背景样本）
        /// </summary>
        public PatternLayerItem FirstGraphicsLayerItem
        {
            get
            {
                if (GraphicsLayerItems.Count <= 0)
                {
                    return null;
                }
                // Because the list is reversed, its last item wraps Patterns[0], the bottom
                // pattern; an empty list gives null.
                return GraphicsLayerItems[GraphicsLayerItems.Count - 1] as PatternLayerItem;
            }
        }
        /// <summary>
        /// 选中的绘图层项
        /// </summary>
        public new PatternLayerItem SelectedGraphicsLayerItem
        {
            get { return base.SelectedGraphicsLayerItem as PatternLayerItem; }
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

        public System.Drawing.Color OutlineColor
        {
            get
            {
                // Uses the symbolizer's own outline symbolizer, separate from the per-pattern
                // outlines that PatternLayerItem edits.
                return Symbolizer.OutlineSymbolizer.GetFillColor();
            }
            set
            {
                Symbolizer.OutlineSymbolizer.SetFillColor(value);
                OnPropertyChanged("OutlineColor");
            }
        }
        /// <summary>
        /// 边线宽度
        /// </summary>
        public double OutlineWidth
        {
            get
            {
                return Symbolizer.GetOutlineWidth();
            }
            set
            {
                Symbolizer.SetOutlineWidth(value);
                OnPropertyChanged("OutlineWidth");
            }
        }

        #endregion

        public PolygonSymbolizerViewModel(IPolygonSymbolizer symbolizer, bool sync = false)
            : base(symbolizer, sync)
        {
            // 绘图层项（倒序处理）
            for (int i = 0; i < Symbolizer.Patterns.Count; i++)
            {
                // Patterns[0] goes in first and the rest at the top, so Patterns [A,B] become
                // items [B,A] with A selected; IsSelected is set before the item joins the list.
                IPattern item = Symbolizer.Patterns[i];
                PatternLayerItem layerItem = new PatternLayerItem(Symbolizer, item) { Sync = sync };
                layerItem.PropertyChanged += GraphicsLayerViewModelItem_PropertyChanged;
                if (i == 0)
                {
                    layerItem.IsSelected = true;
                    GraphicsLayerItems.Add(layerItem);
                }
                else
                    GraphicsLayerItems.Insert(0, layerItem);
            }
            // Subscribed after the initial fill so the Add case does not append every existing
            // pattern to Patterns again.
            GraphicsLayerItems.CollectionChanged += GraphicsLayerViewModelItems_CollectionChanged;
        }

        #region ## 方法

        private void PatternLayerViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Preview")
            {
                UpdatePreview();
            }
        }

        #endregion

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
                    foreach (var item in e.NewItems)
                    {
                        (item as PatternLayerItem).PropertyChanged += GraphicsLayerViewModelItem_PropertyChanged;
                        // The new pattern is appended to the end of Patterns, matching an item
                        // inserted at the top of the reversed list.
                        Symbolizer.Patterns.Add((item as PatternLayerItem).Pattern);
                    }
                    break;
                // 移动项
                case System.Collections.Specialized.NotifyCollectionChangedAction.Move:
                    // Mirrors the list index into Patterns, e.g. with 4 patterns a move to list
                    // index 1 targets Patterns index 2; a pattern already there is left in place.
                    int index = Symbolizer.Patterns.Count - 1 - e.NewStartingIndex;
                    for (int i = e.OldItems.Count - 1; i >= 0; i--)
                    {
                        var item = e.OldItems[i] as PatternLayerItem;
                        int j = Symbolizer.Patterns.IndexOf(item.Pattern);
                        if (j > index)
                        {
                            Symbolizer.Patterns.Remove(item.Pattern);
                            Symbolizer.Patterns.Insert(index, item.Pattern);
                        }
                        else if (j < index)
                        {
                            Symbolizer.Patterns.Remove(item.Pattern);
                            Symbolizer.Patterns.Insert(index, item.Pattern);
                        }
                    }
                    break;
                // 移除项
                case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
                    foreach (var item in e.OldItems)
                    {
                        var patternitem = item as PatternLayerItem;
                        // Removed by reference, so no index mapping is needed.
                        Symbolizer.Patterns.Remove(patternitem.Pattern);
                    }
                    break;
                // 替换项
                case System.Collections.Specialized.NotifyCollectionChangedAction.Replace:
                    for (int i = 0; i < e.NewItems.Count; i++)
                    {
                        // The new pattern goes to the reversed index, as in Move.
                        int itemindex = Symbolizer.Patterns.Count - 1 - (e.NewStartingIndex + i);
                        var item = e.NewItems[i] as PatternLayerItem;
                        item.PropertyChanged += GraphicsLayerViewModelItem_PropertyChanged;
                        // E.g. with 4 patterns, replacing list item 1 overwrites Patterns[2].
                        Symbolizer.Patterns[itemindex] = item.Pattern;
                    }
                    break;
                // 重置
                case System.Collections.Specialized.NotifyCollectionChangedAction.Reset:
                    // A reset empties Patterns to match the cleared list.
                    Symbolizer.Patterns.Clear();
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
            // The PatternLayerItem constructor stores the pattern without touching Patterns; the
            // Insert below fires the Add case, which appends it there.
            IPattern pattern = new SimplePattern();
            PatternLayerItem item = new PatternLayerItem(Symbolizer, pattern);
            GraphicsLayerItems.Insert(0,item);
            item.IsSelected = true;
        }

        #endregion

        #region - 渲染预览 -


        /// <summary>
        /// 更新预览
        /// </summary>
        public override void UpdatePreview()
        {
            // Any exception while measuring or drawing is swallowed and Preview keeps its previous
            // image, unlike the point view model, which clears it.
            try
            {
                // The polygon is drawn into a fixed 55 by 35 rectangle, padded by the outline
                // width rounded up plus one pixel, e.g. outline width 2.4 gives sizeFix 3 and a 59
                // by 39 bitmap.
                int width = 55;
                int height = 35;
                int sizeFix = (int)Math.Ceiling(Symbolizer.OutlineSymbolizer.GetWidth());
                using (System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(width + sizeFix + 1, height + sizeFix + 1))
                {
                    using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bmp))
                    {
                        // Shifting by half the padding, 1.5 pixels in that example, leaves room
                        // for the part of the outline stroke that falls outside the rectangle on
                        // the top and left.
                        g.TranslateTransform(sizeFix / 2f, sizeFix / 2f);

                        Symbolizer.Draw(g, new System.Drawing.Rectangle(0, 0, width, height));

                    }
                    // Converted to PNG inside the using block, before the bitmap is disposed.
                    Preview = Lorvatra.BitmapHelper.BitmapToBitmapImage(bmp, System.Drawing.Imaging.ImageFormat.Png);
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #endregion
    }
}
