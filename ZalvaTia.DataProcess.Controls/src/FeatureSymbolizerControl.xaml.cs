/*
 * Code-behind for a WPF user control whose constructor only loads its XAML-defined content through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace ZalvaTia.DataProcess.Controls
{
    /// <summary>
    /// FeatureSymbolizerControl.xaml 的交互逻辑
    /// </summary>
    public partial class FeatureSymbolizerControl : UserControl
    {
        public FeatureSymbolizerControl()
        {
            InitializeComponent();
        }
    }
}
