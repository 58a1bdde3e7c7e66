/*
 * Hosts the symbolizer editor as a modern window. The constructor picks the point, line or polygon
 * view model that matches the symbolizer's type, checked in that order, and binds it as
 * DataContext. For any other symbolizer type, ViewModel stays null and no DataContext is set.
 */
using FirstFloor.ModernUI.Windows.Controls;
using System.Windows;

namespace ZalvaTia.DataProcess.Controls
{
    /// <summary>
    /// FeatureSymbolizerWindow.xaml 的交互逻辑
    /// </summary>
    public partial class FeatureSymbolizerWindow : ModernWindow
    {
        public FeatureSymbolizerViewModel ViewModel { get; }
        public FeatureSymbolizerWindow(DotSpatial.Symbology.IFeatureSymbolizer symbolizer, string title = null)
        {
            InitializeComponent();
            if (title != null)
                Title = title;
            if (symbolizer is DotSpatial.Symbology.IPointSymbolizer)
            {
                ViewModel = new PointSymbolizerViewModel(symbolizer as DotSpatial.Symbology.IPointSymbolizer);
            }
            else if (symbolizer is DotSpatial.Symbology.ILineSymbolizer)
            {
                ViewModel = new LineSymbolizerViewModel(symbolizer as DotSpatial.Symbology.ILineSymbolizer);
            }
            else if (symbolizer is DotSpatial.Symbology.IPolygonSymbolizer)
            {
                ViewModel = new PolygonSymbolizerViewModel(symbolizer as DotSpatial.Symbology.IPolygonSymbolizer);
            }
            if (ViewModel != null)
            {
                // Owner lets the view model's Confirm and Cancel commands set this window's
                // DialogResult.
                ViewModel.Owner = this;
                DataContext = ViewModel;
            }
        }
    }
}
