/*
 * Code-behind for a user control whose constructor only loads its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZalvaTia.DataProcess.Controls
{
    /// <summary>
    /// FeatureSymbologyControl.xaml 的交互逻辑
    /// </summary>
    public partial class FeatureSymbologyControl : UserControl
    {

        public FeatureSymbologyControl()
        {
            InitializeComponent();
        }
    }
}
