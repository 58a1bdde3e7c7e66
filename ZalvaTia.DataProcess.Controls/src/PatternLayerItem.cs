/*
 * Exposes one fill pattern of a polygon symbolizer as bindable properties for a layer editor and
 * draws a small preview of it. The item keeps the pattern in _pattern while the symbolizer's
 * Patterns list holds the same object, so replacing the pattern through Pattern also swaps the
 * matching list entry. Type-specific properties (simple, picture, gradient, hatch) cast the
 * current pattern, read a fixed default when it is of another kind, and ignore writes in that
 * case. Changing PatternType builds a fresh pattern of the chosen kind, carries the outline across
 * and stores it through Pattern. Two commands open a picture file dialog and an outline editor
 * window.
 */
using DotSpatial.Symbology;
using Microsoft.Win32;
using Lorvatra;
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Linq;

namespace ZalvaTia.DataProcess.Controls
{
    /// <summary>
    /// Pattern绘图项
    /// </summary>
    public class PatternLayerItem : GraphicsLayerItem
    {
        #region # 字段及属性

        #region - Symbolizer -

        /// <summary>
        /// 要素符号分类器
        /// </summary>
        public IPolygonSymbolizer Symbolizer
        {
            // Narrows the base symbolizer with as, so a symbolizer of another kind reads as null
            // here.
            get { return base.Symbolizer as IPolygonSymbolizer; }
            set { base.Symbolizer = value; }
        }

        #endregion

        #region - Pattern -

        /// <summary>
        /// Pattern
        /// </summary>
        private IPattern _pattern;
        /// <summary>
        /// 填充纹理
        /// </summary>
        public IPattern Pattern
        {
            get { return _pattern; }
            set
            {
                // The slot is looked up with the old pattern before _pattern changes, so the new
                // pattern takes the exact position the old one held in Symbolizer.Patterns;
                // searching after the assignment would look for the new object instead.
                int index = Symbolizer.Patterns.IndexOf(Pattern);
                _pattern = value;
                Symbolizer.Patterns[index] = Pattern;
                OnPropertyChanged("Pattern");
                UpdateProperties();
            }
        }
        /// <summary>
        /// 支持的Pattern类型
        /// </summary>
        public ObservableCollection<PatternType> PatternTypes { get; private set; }
        /// <summary>
        /// Pattern type
        /// </summary>
        public PatternType PatternType
        {
            // The kind is read from the live pattern, so every type-guarded property below follows
            // whatever pattern is current.
            get { return Pattern.PatternType; }
            set
            {
                // Each handled kind gets a new default pattern, and only the outline of the
                // current one is copied over, so switching fill type keeps the border while the
                // fill starts from defaults.
                IPattern newPattern = null;
                switch (value)
                {
                    case PatternType.Simple:
                        newPattern = new SimplePattern();
                        if (Pattern != null)
                            newPattern.CopyOutline(Pattern);
                        break;
                    case PatternType.Picture:
                        newPattern = new PicturePattern();
                        if (Pattern != null)
                            newPattern.CopyOutline(Pattern);
                        break;
                    case PatternType.Gradient:
                        newPattern = new GradientPattern();
                        if (Pattern != null)
                            newPattern.CopyOutline(Pattern);
                        break;
                    case PatternType.Hatch:
                        newPattern = new HatchPattern();
                        if (Pattern != null)
                            newPattern.CopyOutline(Pattern);
                        break;
                    case PatternType.Line:
                    // Line, Marker and any other value leave the pattern untouched and raise no
                    // notification; these kinds are also absent from PatternTypes.
                    case PatternType.Marker:
                        return;
                    default:
                        return;
                }
                // Going through the Pattern setter swaps the list entry in the symbolizer and
                // raises Pattern before PatternType is raised.
                Pattern = newPattern;
                OnPropertyChanged("PatternType");
            }
        }

        #region # Outline

        /// <summary>
        /// 是否启用Outline
        /// </summary>
        public bool UseOutline
        {
            get
            {
                return Pattern.UseOutline;
            }
            set
            {
                Pattern.UseOutline = value;
                OnPropertyChanged("UseOutline");
            }
        }
        /// <summary>
        /// Outline宽度
        /// </summary>
        public double OutlineWidth
        {
            get
            {
                // Reports 0 whenever the outline is off, even if the outline symbolizer still
                // holds a width.
                double width = 0;
                if (UseOutline)
                {
                    width = Pattern.Outline.GetWidth();
                }
                return width;
            }
            set
            {
                // A positive width turns the outline on, and zero or a negative value turns it
                // off; the width is written in both cases, e.g. setting 0 disables the outline and
                // stores width 0.
                if (value > 0)
                {
                    UseOutline = true;
                }
                else
                    UseOutline = false;
                Pattern.Outline.SetWidth(value);
                OnPropertyChanged("OutlineWidth");
            }
        }
        /// <summary>
        /// Outline颜色
        /// </summary>
        public Color OutlineColor
        {
            get
            {
                // The color comes from the outline symbolizer of the current pattern, so it
                // changes when PatternType builds a new pattern only if CopyOutline carried it.
                return Pattern.Outline.GetFillColor();
            }
            set
            {
                Pattern.Outline.SetFillColor(value);
                OnPropertyChanged("OutlineColor");
            }
        }
        /// <summary>
        /// Outline不透明度
        /// </summary>
        public float OutlineOpacity
        {
            get
            {
                // Derived from OutlineColor, so it has no storage of its own.
                return OutlineColor.GetOpacity();
            }
            set
            {
                // Rebuilds the outline color with the new opacity and writes it back through
                // OutlineColor, which raises OutlineColor as well, so both bindings refresh.
                OutlineColor = OutlineColor.ToTransparent(value);
                OnPropertyChanged("OutlineOpacity");
            }
        }

        /// <summary>
        /// 设置Outline命令
        /// </summary>
        public DelegateCommand SetupOutlineCmd { get; set; }

        #endregion

        #region # Simple Pattern

        /// <summary>
        /// 颜色（SimplePattern）
        /// </summary>
        public Color Color
        {
            get
            {
                // Transparent is the fallback when the current pattern is not simple; the setter
                // likewise ignores values and raises nothing for other kinds, the same rule every
                // type-specific property below keeps.
                Color color = Color.Transparent;
                if (PatternType == PatternType.Simple)
                {
                    color = (Pattern as ISimplePattern).FillColor;
                }
                return color;
            }
            set
            {
                if (PatternType == PatternType.Simple)
                {
                    (Pattern as ISimplePattern).FillColor = value;
                    OnPropertyChanged("Color");
                }
            }
        }
        /// <summary>
        /// 不透明度（SimplePattern）
        /// </summary>
        public float Opacity
        {
            get
            {
                // 1 (fully opaque) is the fallback for non-simple patterns.
                float opacity = 1;
                if (PatternType == PatternType.Simple)
                {
                    opacity = (Pattern as ISimplePattern).Opacity;
                }
                return opacity;
            }
            set
            {
                if (PatternType == PatternType.Simple)
                {
                    (Pattern as ISimplePattern).Opacity = value;
                    OnPropertyChanged("Opacity");
                }
            }
        }
        #endregion

        #region - Picture Pattern -

        /// <summary>
        /// 图片文件（PicturePattern）
        /// </summary>
        public string PictureFilename
        {
            get
            {
                string filename = string.Empty;
                if (PatternType == PatternType.Picture)
                {
                    filename = (Pattern as IPicturePattern).PictureFilename;
                }
                return filename;
            }
            set
            {
                // Only applies to picture patterns; the file dialog command writes here too, so a
                // file chosen while another kind is selected has no effect.
                if (PatternType == PatternType.Picture)
                {
                    (Pattern as IPicturePattern).PictureFilename = value;
                    OnPropertyChanged("PictureFilename");
                }
            }
        }
        /// <summary>
        /// 包裹模式集合（PicturePattern）
        /// </summary>
        public ObservableCollection<WrapMode> WrapModes { get; set; }
        /// <summary>
        /// 包裹模式（PicturePattern）
        /// </summary>
        public WrapMode WrapMode
        {
            get
            {
                // Tile is the fallback for non-picture patterns; WrapModes offers every WrapMode
                // value as choices.
                WrapMode wrapMode = WrapMode.Tile;
                if (PatternType == PatternType.Picture)
                {
                    wrapMode = (Pattern as IPicturePattern).WrapMode;
                }
                return wrapMode;
            }
            set
            {
                if (PatternType == PatternType.Picture)
                {
                    (Pattern as IPicturePattern).WrapMode = value;
                    OnPropertyChanged("WrapMode");
                }
            }
        }
        /// <summary>
        /// 角度（PicturePattern）
        /// </summary>
        public double Angle
        {
            get
            {
                double angle = 0.0;
                // Shared by gradient and picture patterns; every other kind reads 0.
                switch (PatternType)
                {
                    case PatternType.Gradient:
                        angle = (Pattern as IGradientPattern).Angle;
                        break;
                    case PatternType.Picture:
                        angle = (Pattern as IPicturePattern).Angle;
                        break;
                }
                return angle;
            }
            set
            {
                switch (PatternType)
                {
                    case PatternType.Gradient:
                        (Pattern as IGradientPattern).Angle = value;
                        break;
                    case PatternType.Picture:
                        (Pattern as IPicturePattern).Angle = value;
                        break;
                    // Other kinds return early so no notification is raised for a value that was
                    // never stored.
                    default:
                        return;
                }
                OnPropertyChanged("Angle");
            }
        }
        /// <summary>
        /// 图片水平缩放比例（PicturePattern）
        /// </summary>
        public double ScaleX
        {
            get
            {
                // 0 is the fallback for non-picture patterns.
                double scaleX = 0.0;
                if (PatternType == PatternType.Picture)
                {
                    scaleX = (Pattern as IPicturePattern).Scale.X;
                }
                return scaleX;
            }
            set
            {
                // Negative scales are dropped without notification while 0 is accepted; the value
                // goes into the X member of the pattern's Scale object.
                if (PatternType == PatternType.Picture && value >= 0)
                {
                    (Pattern as IPicturePattern).Scale.X = value;
                    OnPropertyChanged("ScaleX");
                }
            }
        }
        /// <summary>
        /// 图片垂直缩放比例（PicturePattern）
        /// </summary>
        public double ScaleY
        {
            get
            {
                double scaleY = 0.0;
                if (PatternType == PatternType.Picture)
                {
                    scaleY = (Pattern as IPicturePattern).Scale.Y;
                }
                return scaleY;
            }
            set
            {
                // Same rule as ScaleX: negative values are ignored and raise nothing.
                if (PatternType == PatternType.Picture && value >= 0)
                {
                    (Pattern as IPicturePattern).Scale.Y = value;
                    OnPropertyChanged("ScaleY");
                }
            }
        }

        /// <summary>
        /// 设置图片文件命令
        /// </summary>
        public DelegateCommand SetupPictureFilenameCmd { get; set; }

        #endregion

        #region - Gradient Pattern -

        /// <summary>
        /// 渐变类型集合（GradientPattern）
        /// </summary>
        public ObservableCollection<GradientType> GradientTypes { get; private set; }
        /// <summary>
        /// 渐变类型（GradientPattern）
        /// </summary>
        public GradientType GradientType
        {
            get
            {
                // Linear is the fallback for non-gradient patterns; GradientTypes offers only
                // Linear, Circular and Rectangular.
                GradientType gradientType = GradientType.Linear;
                if (PatternType == PatternType.Gradient)
                {
                    gradientType = (Pattern as IGradientPattern).GradientType;
                }
                return gradientType;
            }
            set
            {
                if (PatternType == PatternType.Gradient)
                {
                    (Pattern as IGradientPattern).GradientType = value;
                    OnPropertyChanged("GradientType");
                }
            }
        }
        /// <summary>
        /// 起始颜色（GradientPattern）
        /// </summary>
        public Color StartColor
        {
            get
            {
                Color color = Color.Transparent;
                if (PatternType == PatternType.Gradient)
                {
                    // The start color is the first entry of Colors and the end color the last; an
                    // empty array yields Transparent.
                    Color[] colors = (Pattern as IGradientPattern).Colors;
                    if (colors.Length > 0)
                    {
                        color = colors[0];
                    }
                }
                return color;
            }
            set
            {
                if (PatternType == PatternType.Gradient)
                {
                    // Writes into the array Colors returns; an empty array changes nothing and
                    // raises nothing.
                    Color[] colors = (Pattern as IGradientPattern).Colors;
                    if (colors.Length > 0)
                    {
                        colors[0] = value;
                        OnPropertyChanged("StartColor");
                    }
                }
            }
        }
        /// <summary>
        /// 终止颜色（GradientPattern）
        /// </summary>
        public Color EndColor
        {
            get
            {
                Color color = Color.Transparent;
                if (PatternType == PatternType.Gradient)
                {
                    Color[] colors = (Pattern as IGradientPattern).Colors;
                    if (colors.Length > 0)
                    {
                        color = colors[colors.Length - 1];
                    }
                }
                return color;
            }
            set
            {
                if (PatternType == PatternType.Gradient)
                {
                    Color[] colors = (Pattern as IGradientPattern).Colors;
                    if (colors.Length > 0)
                    {
                        // With a one-entry array this overwrites the same slot StartColor uses,
                        // e.g. Colors {Red} with EndColor set to Blue gives {Blue}, and both
                        // properties then read Blue.
                        colors[colors.Length - 1] = value;
                        OnPropertyChanged("EndColor");
                    }
                }
            }
        }

        #endregion

        #region - Hatch Pattern -

        /// <summary>
        /// 阴影线样式集合（HatchPattern）
        /// </summary>
        public ObservableCollection<HatchStyle> HatchStyles { get; private set; }

        /// <summary>
        /// 阴影线样式（HatchPattern）
        /// </summary>
        public HatchStyle HatchStyle
        {
            get
            {
                // Horizontal is the fallback for non-hatch patterns; HatchStyles offers every
                // HatchStyle value.
                HatchStyle hatchStyle = HatchStyle.Horizontal;
                if (PatternType == PatternType.Hatch)
                {
                    hatchStyle = (Pattern as IHatchPattern).HatchStyle;
                }
                return hatchStyle;
            }
            set
            {
                if (PatternType == PatternType.Hatch)
                {
                    (Pattern as IHatchPattern).HatchStyle = value;
                    OnPropertyChanged("HatchStyle");
                }
            }
        }
        /// <summary>
        /// 背景颜色（HatchPattern）
        /// </summary>
        public Color BackColor
        {
            get
            {
                Color color = Color.Transparent;
                if (PatternType == PatternType.Hatch)
                {
                    color = (Pattern as IHatchPattern).BackColor;
                }
                return color;
            }
            set
            {
                if (PatternType == PatternType.Hatch)
                {
                    (Pattern as IHatchPattern).BackColor = value;
                    OnPropertyChanged("BackColor");
                    // BackColorOpacity is raised too, so an opacity control bound beside the color
                    // re-reads the pattern after the color change.
                    OnPropertyChanged("BackColorOpacity");
                }
            }
        }
        /// <summary>
        /// 背景不透明度（HatchPattern）
        /// </summary>
        public float BackColorOpacity
        {
            get
            {
                // 1 is the fallback for non-hatch patterns.
                float opacity = 1;
                if (PatternType == PatternType.Hatch)
                {
                    opacity = (Pattern as IHatchPattern).BackColorOpacity;
                }
                return opacity;
            }
            set
            {
                if (PatternType == PatternType.Hatch)
                {
                    (Pattern as IHatchPattern).BackColorOpacity = value;
                    OnPropertyChanged("BackColorOpacity");
                }
            }
        }
        /// <summary>
        /// 前景颜色（HatchPattern）
        /// </summary>
        public Color ForeColor
        {
            get
            {
                Color color = Color.Transparent;
                if (PatternType == PatternType.Hatch)
                {
                    color = (Pattern as IHatchPattern).ForeColor;
                }
                return color;
            }
            set
            {
                if (PatternType == PatternType.Hatch)
                {
                    (Pattern as IHatchPattern).ForeColor = value;
                    OnPropertyChanged("ForeColor");
                    // ForeColorOpacity is raised as well, mirroring BackColor, so the paired
                    // opacity binding refreshes.
                    OnPropertyChanged("ForeColorOpacity");
                }
            }
        }
        /// <summary>
        /// 前景不透明度（HatchPattern）
        /// </summary>
        public float ForeColorOpacity
        {
            get
            {
                float opacity = 1;
                if (PatternType == PatternType.Hatch)
                {
                    opacity = (Pattern as IHatchPattern).ForeColorOpacity;
                }
                return opacity;
            }
            set
            {
                if (PatternType == PatternType.Hatch)
                {
                    (Pattern as IHatchPattern).ForeColorOpacity = value;
                    OnPropertyChanged("ForeColorOpacity");
                }
            }
        }
        #endregion

        #endregion

        #endregion

        public PatternLayerItem(IPolygonSymbolizer symbolizer, IPattern pattern)
        {
            // The commands are created first so they exist for binding; each wraps a private
            // handler that ignores its parameter.
            SetupOutlineCmd = new DelegateCommand()
            {
                ExecuteCommand = SetupOutline,
            };

            SetupPictureFilenameCmd = new DelegateCommand()
            {
                ExecuteCommand = SetupPictureFilename,
            };

            Symbolizer = symbolizer;
            // The pattern goes straight into the field rather than through Pattern, whose setter
            // would search Symbolizer.Patterns, overwrite an entry and raise notifications during
            // construction; a new pattern from AddGraphicsLayerViewModelItem reaches Patterns
            // later through the collection Add handler.
            _pattern = pattern;
            // Only the four kinds the PatternType setter can build are offered.
            PatternTypes = new ObservableCollection<PatternType>()
            {
                PatternType.Simple,
                PatternType.Picture,
                PatternType.Gradient,
                PatternType.Hatch,
            };
            // Every WrapMode value is offered, unlike GradientTypes, which is a fixed subset.
            WrapModes = new ObservableCollection<WrapMode>(Enum.GetValues(typeof(WrapMode)).Cast<WrapMode>());
            GradientTypes = new ObservableCollection<GradientType>()
            {
                GradientType.Linear,
                GradientType.Circular,
                GradientType.Rectangular,
            };
            HatchStyles = new ObservableCollection<HatchStyle>(Enum.GetValues(typeof(HatchStyle)).Cast<HatchStyle>());
            // Runs last because drawing needs _pattern already assigned.
            UpdatePreview();
        }

        #region ## 重写方法

        /// <summary>
        /// 更新预览
        /// </summary>
        public override void UpdatePreview()
        {
            // A local copy keeps the null check and the drawing on the same pattern; with no
            // pattern the previous Preview is kept.
            var pattern = Pattern;
            if (pattern != null)
            {
                // A 1-pixel margin keeps the outline off the bitmap edge, e.g. a 30 by 20 preview
                // fills the rectangle at (1,1) sized 28 by 18.
                int inset = 1;
                using (Bitmap bmp = new Bitmap(PreviewWidth, PreviewHeight))
                {
                    using (Graphics g = Graphics.FromImage(bmp))
                    {
                        using (GraphicsPath path = new GraphicsPath())
                        {
                            path.AddRectangle(new Rectangle(inset, inset, PreviewWidth - 2 * inset, PreviewHeight - 2 * inset));
                            // Bounds is set to the same rectangle as the path so the pattern's
                            // bounds match the shape it fills.
                            pattern.Bounds = new RectangleF(inset, inset, PreviewWidth - 2 * inset, PreviewHeight - 2 * inset);
                            pattern.FillPath(g, path);
                            if (pattern.UseOutline)
                            {
                                // The outline is drawn after the fill, so it sits on top, and only
                                // when UseOutline is on.
                                pattern.DrawPath(g, path, 1);
                            }
                        }
                    }
                    // Converted inside the using block, before the bitmap is disposed; null is
                    // passed as the image format.
                    Preview = BitmapHelper.BitmapToBitmapImage(bmp, null);
                }
            }
        }

        #endregion

        #region # 方法
        private void SetupPictureFilename(object obj)
        {
            // Only .png files are offered.
            OpenFileDialog ofd = new OpenFileDialog()
            {
                Title = "请选择图片",
                Filter = "*.png|*.png"
            };
            // ShowDialog returns a nullable bool, and only a confirmed choice is stored; it takes
            // effect only when the pattern is a picture pattern.
            if (ofd.ShowDialog().Value)
            {
                PictureFilename = ofd.FileName;
            }
        }
        private void SetupOutline(object obj)
        {
            // The window is given the current pattern's outline object; on confirmation Pattern is
            // raised so bindings re-read the whole pattern rather than each outline property.
            FeatureSymbolizerWindow wn = new FeatureSymbolizerWindow(Pattern.Outline, "边线");
            if (wn.ShowDialog().Value)
            {
                OnPropertyChanged("Pattern");
            }
        }

        #endregion
    }
}
