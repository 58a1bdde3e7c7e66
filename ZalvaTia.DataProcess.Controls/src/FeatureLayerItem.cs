/*
 * Wraps a feature layer's conversion for a WPF layer list and keeps two view models in step with
 * the layer that Conversion currently holds: one for the feature symbolizer and one for the label
 * symbolizer. Configure, run by both constructors, subscribes to ConversionChanged, builds the
 * three commands and does a first sync. After that, both Update methods rerun when the conversion
 * changes, when a config reports a change, or when a symbology dialog closes. Each Update keeps
 * its view model and only raises a property change if it still wraps the same symbolizer object.
 * It builds a new view model when the object differs and clears it when there is no layer.
 */
using DotSpatial.Data;
using DotSpatial.Symbology;
using ZalvaTia.DataProcess.Conversions;
using System;
using System.Windows;
using System.Windows.Controls;
using Lorvatra;

namespace ZalvaTia.DataProcess.Controls
{
    public class FeatureLayerItem : LayerItem
    {
        #region 字段

        private FeatureSymbolizerViewModel _featureSymbolizerViewModel;
        private LabelSymbolizerViewModel _labelSymbolizerViewModel;

        #endregion

        #region 属性

        /// <summary>
        /// Hides the base property; the as cast makes the getter return null whenever the base
        /// conversion is not an IFeatureConversion.
        /// </summary>
        public new IFeatureConversion Conversion
        {
            get => base.Conversion as IFeatureConversion;
            set => base.Conversion = value;
        }

        public FeatureSymbolizerViewModel FeatureSymbolizerViewModel
        {
            get => _featureSymbolizerViewModel;
            set
            {
                _featureSymbolizerViewModel = value;
                OnPropertyChanged(nameof(FeatureSymbolizerViewModel));
            }
        }

        public LabelSymbolizerViewModel LabelSymbolizerViewModel
        {
            get => _labelSymbolizerViewModel;
            set
            {
                _labelSymbolizerViewModel = value;
                OnPropertyChanged(nameof(LabelSymbolizerViewModel));
            }
        }

        public DelegateCommand MoreLabelOptionsCmd { get; set; }
        public DelegateCommand MoreSymbolOptionsCmd { get; set; }
        public DelegateCommand MoreFieldOptionsCmd { get; set; }

        #endregion

        #region 构造函数

        public FeatureLayerItem() => Configure();
        public FeatureLayerItem(string fileName) : base(fileName) => Configure();

        /// <summary>
        /// The base constructor runs before this, so a conversion it sets from fileName raises no
        /// handled ConversionChanged; the explicit Update calls at the end cover that case.
        /// </summary>
        private void Configure()
        {
            ConversionChanged += OnConversionChanged;
            MoreLabelOptionsCmd = new DelegateCommand { ExecuteCommand = MoreLabelOptions };
            MoreSymbolOptionsCmd = new DelegateCommand { ExecuteCommand = MoreSymbolOptions };
            MoreFieldOptionsCmd = new DelegateCommand { ExecuteCommand = MoreFieldOptions };
            UpdateFeatureSymbolizerViewModel();
            UpdateLabelSymbolizerViewModel();
        }

        #endregion

        #region 方法

        private void MoreFieldOptions(object obj)
        {
            // Setting Owner to the item's Owner keeps the modal field dialog over the owning
            // window; it edits Conversion.Config directly.
            Window window = new FieldSetupWindow(Conversion.Config)
            {
                Owner = Owner
            };
            window.ShowDialog();
        }
        public override void Close()
        {
            // The layer is disposed before the base close; null-conditionals let an item with no
            // conversion or layer close without error.
            Conversion?.Layer?.Dispose();
            base.Close();
        }

        public override bool SetConfig(string configPath)
        {
            // The view models are rebuilt only when the base reports that the config actually
            // changed something.
            var changed = base.SetConfig(configPath);
            if (changed)
            {
                UpdateFeatureSymbolizerViewModel();
                UpdateLabelSymbolizerViewModel();
            }
            return changed;
        }

        private void OnConversionChanged(ILayerConversion conversion)
        {
            UpdateFeatureSymbolizerViewModel();
            UpdateLabelSymbolizerViewModel();
        }

        public void From(string fileName, IProgressHandler progressHandler)
        {
            // If the opened conversion is not a feature conversion, the as cast stores null here.
            Conversion = LayerConversion.OpenFile(fileName, progressHandler) as IFeatureConversion;
        }

        /// <summary>
        /// Maps the dataset's feature type to a view model: Point and MultiPoint give a point view
        /// model, Line a line view model and Polygon a polygon view model. Any other type matches
        /// no case and leaves the property as it was.
        /// </summary>
        public virtual void UpdateFeatureSymbolizerViewModel()
        {
            if (Conversion?.Layer != null && Conversion.Layer.Symbolizer != null)
            {
                //可能已经被重新生成层的内容，甚至类型都可能发生改变
                var symbol = Conversion.Layer.Symbolizer;
                if (FeatureSymbolizerViewModel == null)
                {
                    switch (Conversion.Layer.DataSet.FeatureType)
                    {
                        case FeatureType.Point:
                        case FeatureType.MultiPoint:
                            FeatureSymbolizerViewModel = new PointSymbolizerViewModel(symbol as IPointSymbolizer, true);
                            break;
                        case FeatureType.Line:
                            FeatureSymbolizerViewModel = new LineSymbolizerViewModel(symbol as ILineSymbolizer, true);
                            break;
                        case FeatureType.Polygon:
                            FeatureSymbolizerViewModel = new PolygonSymbolizerViewModel(symbol as IPolygonSymbolizer, true);
                            break;
                    }
                }
                else if (FeatureSymbolizerViewModel.Symbolizer == symbol)
                {
                    //可能传入的配置的符号样式
                    OnPropertyChanged(nameof(FeatureSymbolizerViewModel));
                }
                else
                {
                    switch (Conversion.Layer.DataSet.FeatureType)
                    {
                        case FeatureType.Point:
                        case FeatureType.MultiPoint:
                            FeatureSymbolizerViewModel = new PointSymbolizerViewModel(symbol as IPointSymbolizer, true);
                            break;
                        case FeatureType.Line:
                            FeatureSymbolizerViewModel = new LineSymbolizerViewModel(symbol as ILineSymbolizer, true);
                            break;
                        case FeatureType.Polygon:
                            FeatureSymbolizerViewModel = new PolygonSymbolizerViewModel(symbol as IPolygonSymbolizer, true);
                            break;
                    }
                }
            }
            else if (FeatureSymbolizerViewModel != null)
            {
                FeatureSymbolizerViewModel = null;
            }
        }

        private void MoreSymbolOptions(object obj)
        {
            Window window = new FeatureSymbologyWindow(Conversion.Layer, FeatureSymbolizerWindow_PropertiesApplied)
            {
                Owner = Owner
            };
            window.ShowDialog();
            // Resyncs after the modal dialog closes, so a replaced symbolizer gets a new view
            // model and an edited one raises a change.
            UpdateFeatureSymbolizerViewModel();
        }

        private void FeatureSymbolizerWindow_PropertiesApplied(object sender, EventArgs e)
        {
        }

        public void UpdateLabelSymbolizerViewModel()
        {
            // A feature symbolizer is required here too, so a layer with labels but no feature
            // symbolizer ends with no label view model.
            if (Conversion?.Layer != null && Conversion.Layer.LabelLayer != null && Conversion.Layer.Symbolizer != null)
            {
                //可能已经被重新生成层的内容，甚至类型都可能发生改变
                if (LabelSymbolizerViewModel == null)
                {
                    LabelSymbolizerViewModel = new LabelSymbolizerViewModel(Conversion.Layer.LabelLayer, true);
                }
                else
                {
                    // The view model is built from the whole LabelLayer, but reuse is decided by
                    // comparing against the label layer's current Symbolizer object.
                    var symbol = Conversion.Layer.LabelLayer.Symbolizer;
                    if (LabelSymbolizerViewModel.Symbolizer == symbol)
                    {
                        //可能传入的配置的符号样式
                        OnPropertyChanged(nameof(LabelSymbolizerViewModel));
                    }
                    else
                    {
                        LabelSymbolizerViewModel = new LabelSymbolizerViewModel(Conversion.Layer.LabelLayer, true);
                    }
                }
            }
            else
            {
                // Unlike the feature case, this assignment runs even when the view model is
                // already null, raising a property change each time.
                LabelSymbolizerViewModel = null;
            }
        }

        private void MoreLabelOptions(object obj)
        {
            Window window = new LabelSymbolizerWindow(Conversion.Layer.LabelLayer, LabelSymbolizerWindow_PropertiesApplied)
            {
                Owner = Owner
            };
            window.ShowDialog();
            // Resyncs the label view model once the modal label dialog returns.
            UpdateLabelSymbolizerViewModel();
        }

        private void LabelSymbolizerWindow_PropertiesApplied(object sender, EventArgs e) { }

        #endregion

    }

}
