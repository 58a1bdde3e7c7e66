/*
 * Edits one stroke of a line symbolizer. The Stroke setter writes the replacement into the same
 * slot of the symbolizer's Strokes list, then rebuilds the decoration items and refreshes
 * dependent properties. The StrokeStyle setter builds a new stroke of the chosen kind and goes
 * through that setter. Simple-stroke properties (color, opacity, width, dash) and cartographic
 * ones (caps, join, decorations) return defaults when the stroke lacks that interface and ignore
 * writes. Decoration items mirror the cartographic stroke's Decorations list, and UpdatePreview
 * draws the stroke along a horizontal line into a bitmap.
 */
using DotSpatial.Symbology;
using Lorvatra;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;

namespace ZalvaTia.DataProcess.Controls
{
    /// <summary>
    /// 线图层项：线符号化器中的一个线条（简单线、制图线）
    /// </summary>
    public class StrokeLayerItem : GraphicsLayerItem
    {
        #region # 字段及属性

        /// <summary>
        /// Narrows the base symbolizer; gives null if the base holds something that is not a line
        /// symbolizer.
        /// </summary>
        public new ILineSymbolizer Symbolizer
        {
            get { return base.Symbolizer as ILineSymbolizer; }
            set { base.Symbolizer = value; }
        }

        private IStroke _stroke;
        /// <summary>
        /// 线条，替换时同时替换符号化器中的对应项
        /// </summary>
        public IStroke Stroke
        {
            get { return _stroke; }
            set
            {
                // The index is taken from the old stroke before _stroke changes, so the new stroke
                // lands in the same slot; e.g. an old stroke at index 1 of three is replaced at
                // index 1, and the order of strokes is kept.
                int index = Symbolizer.Strokes.IndexOf(Stroke);
                _stroke = value;
                Symbolizer.Strokes[index] = Stroke;
                OnPropertyChanged("Stroke");
                // Decoration items belonged to the old stroke, so they are rebuilt from the new
                // one.
                UpdateDecorations();
                UpdateProperties();
            }
        }

        /// <summary>
        /// Holds only the two kinds the StrokeStyle setter can build.
        /// </summary>
        public ObservableCollection<StrokeStyle> StrokeStyles { get; private set; }

        /// <summary>
        /// 线条类型，修改时以新类型的线条替换，保留宽度、颜色与线型
        /// </summary>
        public StrokeStyle StrokeStyle
        {
            get { return Stroke.StrokeStyle; }
            set
            {
                ISimpleStroke newStroke;
                switch (value)
                {
                    case StrokeStyle.Custom:
                        newStroke = new SimpleStroke();
                        break;
                    case StrokeStyle.Catographic:
                        newStroke = new CartographicStroke();
                        break;
                    // Any other style leaves the stroke unchanged and raises no notification.
                    default:
                        return;
                }
                // Only width, color and dash style carry over, so switching kind keeps the basic
                // look while caps, join and decorations start fresh.
                if (Stroke is ISimpleStroke oldStroke)
                {
                    newStroke.Width = oldStroke.Width;
                    newStroke.Color = oldStroke.Color;
                    newStroke.DashStyle = oldStroke.DashStyle;
                }
                // Assigning through the property puts the new stroke into the symbolizer and
                // rebuilds the decoration items.
                Stroke = newStroke;
                OnPropertyChanged("StrokeStyle");
            }
        }

        /// <summary>
        /// These getters return transparent, opacity 1, width 0 and solid dash when the stroke is
        /// not a simple stroke, and the setters then do nothing.
        /// </summary>
        public Color Color
        {
            get { return (Stroke as ISimpleStroke)?.Color ?? Color.Transparent; }
            set
            {
                if (Stroke is ISimpleStroke simpleStroke)
                {
                    simpleStroke.Color = value;
                    OnPropertyChanged("Color");
                }
            }
        }

        public float Opacity
        {
            get { return (Stroke as ISimpleStroke)?.Opacity ?? 1; }
            set
            {
                if (Stroke is ISimpleStroke simpleStroke)
                {
                    simpleStroke.Opacity = value;
                    OnPropertyChanged("Opacity");
                }
            }
        }

        public double Width
        {
            get { return (Stroke as ISimpleStroke)?.Width ?? 0; }
            set
            {
                if (Stroke is ISimpleStroke simpleStroke)
                {
                    simpleStroke.Width = value;
                    OnPropertyChanged("Width");
                }
            }
        }

        public List<DashStyle> DashStyles { get; private set; }

        public DashStyle DashStyle
        {
            get { return (Stroke as ISimpleStroke)?.DashStyle ?? DashStyle.Solid; }
            set
            {
                if (Stroke is ISimpleStroke simpleStroke)
                {
                    simpleStroke.DashStyle = value;
                    OnPropertyChanged("DashStyle");
                }
            }
        }

        public ObservableCollection<LineCap> LineCaps { get; private set; }

        /// <summary>
        /// 线端（制图线）
        /// </summary>
        public LineCap StartCap
        {
            // The cap and join getters report Flat and Round when the stroke has no cartographic
            // settings.
            get { return (Stroke as ICartographicStroke)?.StartCap ?? LineCap.Flat; }
            set
            {
                if (Stroke is ICartographicStroke cartographicStroke)
                {
                    cartographicStroke.StartCap = value;
                    OnPropertyChanged("StartCap");
                }
            }
        }

        public LineCap EndCap
        {
            get { return (Stroke as ICartographicStroke)?.EndCap ?? LineCap.Flat; }
            set
            {
                if (Stroke is ICartographicStroke cartographicStroke)
                {
                    cartographicStroke.EndCap = value;
                    OnPropertyChanged("EndCap");
                }
            }
        }

        /// <summary>
        /// 连接方式（制图线）
        /// </summary>
        public LineJoinType JoinType
        {
            get { return (Stroke as ICartographicStroke)?.JoinType ?? LineJoinType.Round; }
            set
            {
                if (Stroke is ICartographicStroke cartographicStroke)
                {
                    cartographicStroke.JoinType = value;
                    OnPropertyChanged("JoinType");
                }
            }
        }

        /// <summary>
        /// 线上的装饰符号（制图线）
        /// </summary>
        public ObservableCollection<DecorationItem> Decorations { get; private set; }

        private DecorationItem _selectedDecoration;
        public DecorationItem SelectedDecoration
        {
            get { return _selectedDecoration; }
            set { _selectedDecoration = value; OnPropertyChanged("SelectedDecoration"); }
        }

        public DelegateCommand AddDecorationCmd { get; set; }
        public DelegateCommand RemoveSelectedDecorationCmd { get; set; }

        #endregion

        public StrokeLayerItem(ILineSymbolizer symbolizer, IStroke stroke)
        {
            AddDecorationCmd = new DelegateCommand() { ExecuteCommand = AddDecoration };
            RemoveSelectedDecorationCmd = new DelegateCommand() { ExecuteCommand = RemoveSelectedDecoration };
            // Assigned to the field directly: the Stroke setter would look the stroke up in the
            // symbolizer, which is not assigned until the end of the constructor.
            _stroke = stroke;
            StrokeStyles = new ObservableCollection<StrokeStyle>() { StrokeStyle.Custom, StrokeStyle.Catographic };
            // DashStyles and LineCaps hold every value of their enums, for selection in the
            // editor.
            DashStyles = Enum.GetValues(typeof(DashStyle)).Cast<DashStyle>().ToList();
            LineCaps = new ObservableCollection<LineCap>(Enum.GetValues(typeof(LineCap)).Cast<LineCap>());
            Decorations = new ObservableCollection<DecorationItem>();
            // Decorations must be created before this call, which fills it from a cartographic
            // stroke.
            UpdateDecorations();
            Symbolizer = symbolizer;
        }

        /// <summary>
        /// 按当前线条重建装饰项；装饰修改后刷新预览
        /// </summary>
        private void UpdateDecorations()
        {
            Decorations.Clear();
            if (Stroke is ICartographicStroke cartographicStroke)
            {
                foreach (var decoration in cartographicStroke.Decorations)
                {
                    AddDecorationItem(decoration);
                }
            }
        }

        private DecorationItem AddDecorationItem(ILineDecoration decoration)
        {
            var item = new DecorationItem() { Decoration = decoration };
            // Filtering out Preview and IsSelected means a change to an item's image or selection
            // does not raise a Decorations change.
            item.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName != "Preview" && e.PropertyName != "IsSelected")
                {
                    OnPropertyChanged("Decorations");
                }
            };
            Decorations.Add(item);
            return item;
        }

        private void AddDecoration(object obj)
        {
            if (Stroke is ICartographicStroke cartographicStroke)
            {
                // A new decoration gets a point symbolizer with one simple symbol in the stroke's
                // current color; it is added to the stroke first, then mirrored as an item and
                // selected.
                var symbolizer = new PointSymbolizer();
                symbolizer.Symbols.Add(new SimpleSymbol() { Color = Color });
                var decoration = new LineDecoration() { Symbol = symbolizer };
                cartographicStroke.Decorations.Add(decoration);
                SelectedDecoration = AddDecorationItem(decoration);
                OnPropertyChanged("Decorations");
            }
        }

        private void RemoveSelectedDecoration(object obj)
        {
            // Does nothing without a selection or a cartographic stroke; removing from both the
            // stroke and the item list keeps the two in step.
            if (SelectedDecoration != null && Stroke is ICartographicStroke cartographicStroke)
            {
                cartographicStroke.Decorations.Remove(SelectedDecoration.Decoration);
                Decorations.Remove(SelectedDecoration);
                SelectedDecoration = null;
                OnPropertyChanged("Decorations");
            }
        }

        public override void UpdatePreview()
        {
            // Stroke is read once into a local; a null stroke leaves Preview unchanged.
            var stroke = Stroke;
            if (stroke != null)
            {
                using (Bitmap bmp = new Bitmap(PreviewWidth, PreviewHeight))
                {
                    using (Graphics g = Graphics.FromImage(bmp))
                    {
                        using (GraphicsPath path = new GraphicsPath())
                        {
                            // The line runs along the vertical middle, e.g. with PreviewHeight 20
                            // it goes from (0, 10) to (PreviewWidth, 10).
                            path.AddLine(0, PreviewHeight / 2f, PreviewWidth, PreviewHeight / 2f);
                            stroke.DrawPath(g, path, 1);
                        }
                    }
                    // Converted while the bitmap is still alive; BitmapHelper decodes with OnLoad,
                    // so the resulting image does not depend on the disposed bitmap.
                    Preview = BitmapHelper.BitmapToBitmapImage(bmp, System.Drawing.Imaging.ImageFormat.Png);
                }
            }
        }
    }
}
