using DotSpatial.Symbology;
using FirstFloor.ModernUI.Windows.Controls;
using System;

namespace ZalvaTia.DataProcess.Controls
{
    /// <summary>
    /// LabelSymbolizerWindow.xaml 的交互逻辑
    /// </summary>
    public partial class LabelSymbolizerWindow : ModernWindow
    {
        public LabelSymbolizerViewModel LabelSymbolizerViewModel { get; private set; }

        /// <summary>
        /// The view model works on a copy of the label layer; propertiesApplied runs after each
        /// apply or confirm.
        /// </summary>
        public LabelSymbolizerWindow(ILabelLayer labelLayer, EventHandler propertiesApplied = null)
        {
            InitializeComponent();
            LabelSymbolizerViewModel = new LabelSymbolizerViewModel(labelLayer) { Owner = this };
            LabelSymbolizerViewModel.PropertiesApplied += propertiesApplied;
            DataContext = LabelSymbolizerViewModel;
        }
    }
}
