/*
 * Opens the symbology editor for a feature layer by building the view model from the layer's data
 * set and scheme, making this window its Owner so Confirm and Cancel can close it, and forwarding
 * the optional callback to PropertiesApplied.
 */
using DotSpatial.Symbology;
using FirstFloor.ModernUI.Windows;
using FirstFloor.ModernUI.Windows.Controls;
using System;
using System.Windows;
using System.Windows.Controls;

namespace ZalvaTia.DataProcess.Controls
{
    /// <summary>
    /// FeatureSymbologyWindow.xaml 的交互逻辑
    /// </summary>
    public partial class FeatureSymbologyWindow : ModernWindow
    {
        private IFeatureLayer _layer;
        private EventHandler _propertiesApplied;
        public FeatureSymbologyViewModel FeatureSymbologyViewModel { get; private set; }
        public FeatureSymbologyWindow(IFeatureLayer layer, EventHandler propertiesApplied = null)
        {
            InitializeComponent();
            _layer = layer;
            _propertiesApplied = propertiesApplied;
            FeatureSymbologyViewModel = new FeatureSymbologyViewModel(_layer.DataSet, _layer.Symbology) { Owner = this };
            if (FeatureSymbologyViewModel != null)
            {
                // A null callback adds nothing, so Apply's null-conditional invoke skips it.
                FeatureSymbologyViewModel.PropertiesApplied += _propertiesApplied;

                this.DataContext = FeatureSymbologyViewModel;
            }
        }
    }
}
