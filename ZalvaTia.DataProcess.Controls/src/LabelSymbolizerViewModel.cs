/*
 * Backs a label-style dialog for a map label layer by exposing the layer's label symbolizer, text
 * expression and visibility range as bindable properties. Each setter writes straight to the
 * working layer and then raises a change notification. When sync is on, the working layer is the
 * caller's layer itself and every change repaints its map. Otherwise it is a copy, and Apply
 * copies it back onto the original before rebuilding labels and repainting. Confirm applies and
 * then sets the owner's dialog result to true, while Cancel sets it to false without applying.
 */
using DotSpatial.Serialization;
using DotSpatial.Symbology;
using ZalvaTia.Resources;
using Lorvatra;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Drawing.Text;
using System.Linq;

namespace ZalvaTia.DataProcess.Controls
{
    public class LabelSymbolizerViewModel : BaseViewModel
    {
        /// <summary>
        /// Backs Sync. Only its value at construction decides whether the working layer is the
        /// original or a copy, and whether the repaint handler is subscribed.
        /// </summary>
        bool _sync;
        /// <summary>
        /// The layer passed to the constructor; Apply copies the edited settings onto it.
        /// </summary>
        ILabelLayer _originLabelLayer;
        /// <summary>
        /// The layer that every property reads and writes. With sync on it is the same object as
        /// _originLabelLayer; with sync off it is a copy made once in the constructor.
        /// </summary>
        ILabelLayer _labelLayer;

        List<string> _fontFamilies;
        float _oppositeOffsetY;
        public bool Sync
        {
            get => _sync;
            set
            {
                _sync = value;
                OnPropertyChanged(nameof(Sync));
            }
        }
        public ILabelSymbolizer Symbolizer => _labelLayer.Symbolizer;
        public ILabelScheme Symbology => _labelLayer.Symbology;
        /// <summary>
        /// The field and the text expression are read from and written to the first label category
        /// only.
        /// </summary>
        public ILabelCategory FirstCategory => _labelLayer?.Symbology.Categories[0];
        private FieldItem NoneField { get; set; }//字段 “无”
        public ObservableCollection<FieldItem> Fields { get; private set; }
        public FieldItem Field
        {
            get
            {
                FieldItem field = null;

                string fieldName = string.Empty;

                // A field is recognized only when the expression has exactly one '[' and exactly
                // one ']'. The brackets are then stripped and the rest is matched against the
                // field names, so "[NAME]" selects the NAME item. "[A]+[B]" or an empty expression
                // gives null rather than NoneField.
                if (FirstCategory != null && !string.IsNullOrEmpty(FirstCategory.Expression))
                {
                    var expression = FirstCategory.Expression;

                    if (expression != null && expression.Contains('['))
                    {
                        if (expression.Count(x => x == '[') == 1 && expression.Contains(']'))
                        {
                            if (expression.Count(x => x == ']') == 1)
                            {
                                fieldName = FirstCategory.Expression.Replace("[", "").Replace("]", "");
                                field = Fields.FirstOrDefault(x => x.Text == fieldName);
                            }
                        }
                    }
                }
                return field;
            }
            set
            {
                // Choosing null or the NoneField entry clears the expression. Any other field
                // becomes a single-field expression, e.g. NAME gives "[NAME]", which the getter
                // reads back.
                if (value == null)
                    FirstCategory.Expression = string.Empty;
                else if (value == NoneField)
                    FirstCategory.Expression = string.Empty;
                else
                    FirstCategory.Expression = $"[{value.Text}]";
                OnPropertyChanged(nameof(Field));
            }
        }
        public List<string> FontFamilies
        {
            get => _fontFamilies;
            set
            {
                _fontFamilies = value;
                OnPropertyChanged(nameof(FontFamilies));
            }
        }
        public string FontFamily
        {
            get => Symbolizer.FontFamily;
            set
            {
                Symbolizer.FontFamily = value;
                OnPropertyChanged(nameof(FontFamily));
            }
        }
        public float FontSize
        {
            get => Symbolizer.FontSize;
            set
            {
                Symbolizer.FontSize = value;
                OnPropertyChanged(nameof(FontSize));
            }
        }
        public float OffsetX
        {
            get => Symbolizer.OffsetX;
            set
            {
                Symbolizer.OffsetX = value;
                OnPropertyChanged(nameof(OffsetX));
            }
        }
        public float OffsetY
        {
            get => Symbolizer.OffsetY;
            set
            {
                Symbolizer.OffsetY = value;
                // OppositeOffsetY always holds the negated OffsetY, for example 5 gives -5; the
                // constructor sets it from the layer's offset.
                OppositeOffsetY = -value;
                OnPropertyChanged(nameof(OffsetY));
            }
        }
        public float OppositeOffsetY
        {
            get => _oppositeOffsetY;
            set
            {
                _oppositeOffsetY = value;
                OnPropertyChanged(nameof(OppositeOffsetY));
            }
        }
        public double Angle
        {
            get => Symbolizer.Angle;
            set
            {
                // UseAngle is switched on before the angle is stored, so a set angle never sits on
                // a symbolizer with angles turned off.
                if (!Symbolizer.UseAngle)
                {
                    Symbolizer.UseAngle = true;
                }
                Symbolizer.Angle = value;
                OnPropertyChanged(nameof(Angle));
            }
        }
        public System.Drawing.Color FontColor
        {
            get => Symbolizer.FontColor;
            set
            {
                Symbolizer.FontColor = value;
                OnPropertyChanged(nameof(FontColor));
            }
        }
        public bool Bold
        {
            // Each style flag is read with HasFlag on the combined FontStyle. Setting it to true
            // ORs that flag in and keeps the other styles.
            get => Symbolizer.FontStyle.HasFlag(System.Drawing.FontStyle.Bold);
            set
            {
                Symbolizer.FontStyle = value ?
                    Symbolizer.FontStyle | System.Drawing.FontStyle.Bold :
                    Symbolizer.FontStyle ^ System.Drawing.FontStyle.Bold;
                OnPropertyChanged(nameof(Bold));
            }
        }
        public bool Italic
        {
            get => Symbolizer.FontStyle.HasFlag(System.Drawing.FontStyle.Italic);
            set
            {
                Symbolizer.FontStyle = value ?
                    Symbolizer.FontStyle | System.Drawing.FontStyle.Italic :
                    Symbolizer.FontStyle ^ System.Drawing.FontStyle.Italic;
                OnPropertyChanged(nameof(Italic));
            }
        }
        public bool Underline
        {
            get => Symbolizer.FontStyle.HasFlag(System.Drawing.FontStyle.Underline);
            set
            {
                Symbolizer.FontStyle = value ?
                    Symbolizer.FontStyle | System.Drawing.FontStyle.Underline :
                    Symbolizer.FontStyle ^ System.Drawing.FontStyle.Underline;
                OnPropertyChanged(nameof(Underline));
            }
        }
        public bool BackColorEnabled
        {
            get => Symbolizer.BackColorEnabled;
            set
            {
                Symbolizer.BackColorEnabled = value;
                OnPropertyChanged(nameof(BackColorEnabled));
            }
        }
        /// <summary>
        /// While the background is disabled, the getter reports Transparent whatever colour is
        /// stored. Setting a colour turns the background on first, which also raises
        /// BackColorEnabled's notification. BorderColor, DropShadowColor and HaloColor follow the
        /// same pattern.
        /// </summary>
        public System.Drawing.Color BackColor
        {
            get
            {
                System.Drawing.Color color = System.Drawing.Color.Transparent;
                if (BackColorEnabled)
                {
                    color = Symbolizer.BackColor;
                }
                return color;
            }
            set
            {
                if (!BackColorEnabled) BackColorEnabled = true;
                Symbolizer.BackColor = value;
                OnPropertyChanged(nameof(BackColor));
            }
        }
        public bool BorderVisible
        {
            get => Symbolizer.BorderVisible;
            set
            {
                Symbolizer.BorderVisible = value;
                OnPropertyChanged(nameof(BorderVisible));
            }
        }
        public System.Drawing.Color BorderColor
        {
            get
            {
                System.Drawing.Color color = System.Drawing.Color.Transparent;
                if (BorderVisible)
                {
                    color = Symbolizer.BorderColor;
                }
                return color;
            }
            set
            {
                if (!BorderVisible) BorderVisible = true;
                Symbolizer.BorderColor = value;
                OnPropertyChanged(nameof(BorderColor));
            }
        }
        public bool UseDynamicVisibility
        {
            get => _labelLayer.UseDynamicVisibility;
            set
            {
                _labelLayer.UseDynamicVisibility = value;
                OnPropertyChanged(nameof(UseDynamicVisibility));
            }
        }
        /// <summary>
        /// Preset scale strings offered to the view. A chosen preset goes through the same parsing
        /// as typed text.
        /// </summary>
        public ObservableCollection<string> VisibilityScales { get; set; }
        /// <summary>
        /// The getter shows the stored factor as a ratio, e.g. a factor of 25000 reads "1:25000".
        /// </summary>
        public string MaxVisibilityScale
        {
            get => $"1:{_labelLayer.MaxVisibilityScaleFactor}";
            set
            {
                // Full-width colons are turned into ASCII ones so that either can serve as the
                // separator.
                value = value.Replace('：', ':');
                double num = 0;
                double den = 0;
                if (value.Contains(':'))
                {
                    // Text before the first colon is the numerator and text after it is the
                    // denominator. Any further colon-separated parts are ignored.
                    var array = value.Split(':');
                    double.TryParse(array[0], out num);
                    if (double.TryParse(array[1], out den))
                    {
                        // A ratio whose left side is not 1 is reduced to 1:n; for example,
                        // "2:5000" stores 2500.
                        if (num != 1 && num > 0 && den > 0)
                        {
                            den = den / num;
                        }
                    }
                }
                else
                {
                    // Without a colon, the whole text is the denominator, so "25000" means
                    // 1:25000.
                    num = 1;
                    double.TryParse(value, out den);
                }
                // Unparsable, zero or negative parts leave the stored factor unchanged. The
                // notification below still fires, so a bound view re-reads and shows the stored
                // value.
                if (num > 0 && den > 0)
                {
                    _labelLayer.MaxVisibilityScaleFactor = den;
                }
                OnPropertyChanged(nameof(MaxVisibilityScale));
            }
        }
        /// <summary>
        /// Parses its text exactly as MaxVisibilityScale does and stores the result in
        /// MinVisibilityScaleFactor.
        /// </summary>
        public string MinVisibilityScale
        {
            get => $"1:{_labelLayer.MinVisibilityScaleFactor}";
            set
            {
                value = value.Replace('：', ':');
                double num = 0;
                double den = 0;
                if (value.Contains(':'))
                {
                    var array = value.Split(':');
                    double.TryParse(array[0], out num);
                    if (double.TryParse(array[1], out den))
                    {
                        if (num != 1 && num > 0 && den > 0)
                        {
                            den = den / num;
                        }
                    }
                }
                else
                {
                    num = 1;
                    double.TryParse(value, out den);
                }
                if (num > 0 && den > 0)
                {
                    _labelLayer.MinVisibilityScaleFactor = den;
                }
                OnPropertyChanged(nameof(MinVisibilityScale));
            }
        }

        public bool DropShadowEnabled
        {
            get => Symbolizer.DropShadowEnabled;
            set
            {
                Symbolizer.DropShadowEnabled = value;
                OnPropertyChanged(nameof(DropShadowEnabled));
            }
        }
        public System.Drawing.Color DropShadowColor
        {
            get
            {
                System.Drawing.Color color = System.Drawing.Color.Transparent;
                if (DropShadowEnabled)
                {
                    color = Symbolizer.DropShadowColor;
                }
                return color;
            }
            set
            {
                if (!DropShadowEnabled) DropShadowEnabled = true;
                Symbolizer.DropShadowColor = value;
                OnPropertyChanged(nameof(DropShadowColor));
            }
        }
        public float ShadowOffsetX
        {
            get => Symbolizer.DropShadowPixelOffset.X;
            set
            {
                // PointF is a value type, so the offset is rebuilt with the other coordinate kept.
                // ShadowOffsetY does the same for Y.
                Symbolizer.DropShadowPixelOffset = new System.Drawing.PointF(value, Symbolizer.DropShadowPixelOffset.Y);
                OnPropertyChanged(nameof(ShadowOffsetX));
            }
        }
        public float ShadowOffsetY
        {
            get => Symbolizer.DropShadowPixelOffset.Y;
            set
            {
                Symbolizer.DropShadowPixelOffset = new System.Drawing.PointF(Symbolizer.DropShadowPixelOffset.X, value);
                OnPropertyChanged(nameof(ShadowOffsetY));
            }
        }
        public bool HaloEnabled
        {
            get => Symbolizer.HaloEnabled;
            set
            {
                Symbolizer.HaloEnabled = value;
                OnPropertyChanged(nameof(HaloEnabled));
            }
        }
        public System.Drawing.Color HaloColor
        {
            get
            {
                System.Drawing.Color color = System.Drawing.Color.Transparent;
                if (HaloEnabled)
                {
                    color = Symbolizer.HaloColor;
                }
                return color;
            }
            set
            {
                if (!HaloEnabled) HaloEnabled = true;
                Symbolizer.HaloColor = value;
                OnPropertyChanged(nameof(HaloColor));
            }
        }


        /// <summary>
        /// The three commands are wired to Confirm, Cancel and Apply in the constructor.
        /// </summary>
        public DelegateCommand ConfirmCmd { get; set; }
        public DelegateCommand CancelCmd { get; set; }
        public DelegateCommand ApplyCmd { get; set; }
        /// <summary>
        /// Raised at the end of Apply, with a null sender and null arguments.
        /// </summary>
        public event EventHandler PropertiesApplied;
        public LabelSymbolizerViewModel(ILabelLayer labelLayer, bool sync = false)
        {
            ConfirmCmd = new DelegateCommand { ExecuteCommand = Confirm };
            CancelCmd = new DelegateCommand { ExecuteCommand = Cancel };
            ApplyCmd = new DelegateCommand { ExecuteCommand = Apply };
            // Parsing uses double.TryParse with the current culture, whose group separator decides
            // whether the commas in these presets are accepted.
            VisibilityScales = new ObservableCollection<string>() { "1:500", "1:1,000", "1:2,000", "1:5,000", "1:10,000", "1:25,000", "1:50,000", "1:100,000", "1:250,000", "1:500,000", "1:1,000,000", "1:2,500,000", "1:5,000,000", "1:10,000,000", "1:25,000,000", "1:50,000,000" };

            _originLabelLayer = labelLayer;
            _sync = sync;

            // With sync on, edits go straight to the original layer and every property
            // notification repaints its map frame. With sync off, edits go to a copy that reaches
            // the original only through Apply.
            if (Sync)
            {
                _labelLayer = _originLabelLayer;

                this.PropertyChanged += LabelSymbolizerViewModel_PropertyChanged;
            }
            else
            {
                _labelLayer = _originLabelLayer.Copy();
            }
            // Written to the field directly, so the constructor raises no notification for it.
            _oppositeOffsetY = -Symbolizer.OffsetY;

            // Columns whose names contain "dtPic" followed by digits, in any letter case, are left
            // out of the field list.
            var regex = new System.Text.RegularExpressions.Regex("dtPic\\d+", System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Multiline | System.Text.RegularExpressions.RegexOptions.CultureInvariant | System.Text.RegularExpressions.RegexOptions.Singleline);

            var fields = _labelLayer.FeatureLayer.DataSet.GetColumns().Where(f => !regex.IsMatch(f.ColumnName)).ToArray();

            this.Fields = new ObservableCollection<FieldItem>();

            // NoneField comes first in Fields; the Field setter maps it to an empty expression.
            NoneField = new FieldItem() { Text = "无", ItemType = ItemType.Value };
            Fields.Add(NoneField);

            foreach (var item in fields)
            {
                Fields.Add(new FieldItem() { Text = item.ColumnName, ItemType = ItemType.Field });
            }

            // Font names are read once from the fonts installed on the machine, and the collection
            // is disposed right after.
            using (InstalledFontCollection installedFontCollection = new InstalledFontCollection())
                _fontFamilies = installedFontCollection.Families.Select(x => x.Name).ToList();
        }

        /// <summary>
        /// Subscribed only when the view model is built with sync on. The Sync check lets a later
        /// Sync = false stop the repaints without unsubscribing.
        /// </summary>
        private void LabelSymbolizerViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (Sync)
            {
                _originLabelLayer.FeatureLayer.MapFrame?.Invalidate();
            }
        }

        /// <summary>
        /// Copies the working layer's settings onto the original, rebuilds its labels and repaints
        /// its map frame if it has one; with sync on, both references are the same layer. The
        /// optional parameter lets Confirm call it directly as well as through ApplyCmd.
        /// </summary>
        void Apply(object obj = null)
        {
            ((IDescriptor)_originLabelLayer).CopyProperties(_labelLayer);
            _originLabelLayer.CreateLabels();
            _originLabelLayer.FeatureLayer.MapFrame?.Invalidate();
            PropertiesApplied?.Invoke(null, null);
        }
        /// <summary>
        /// Sets a false dialog result without applying. With sync on, edits already written to the
        /// original layer stay; with sync off, the copy is simply never applied.
        /// </summary>
        void Cancel(object obj)
        {
            if (this.Owner != null)
            {
                this.Owner.DialogResult = false;
            }
        }

        /// <summary>
        /// Applies first, so the original layer is updated before the owner gets a true dialog
        /// result.
        /// </summary>
        void Confirm(object obj)
        {
            Apply();
            if (this.Owner != null)
            {
                this.Owner.DialogResult = true;
            }
        }
    }
}
