/*
 * Shows the field setup list for a feature configuration. Its view model gets this window as
 * Owner, so the domain and constraint dialogs it opens are owned by this window.
 */
using System.Windows;
using System.Windows.Controls;
using FirstFloor.ModernUI.Windows.Controls;
using ZalvaTia.DataProcess.Configs;

namespace ZalvaTia.DataProcess.Controls
{
    public partial class FieldSetupWindow : ModernWindow
    {
        private FieldSetupViewModel _fieldSetupViewModel;
        public FieldSetupWindow(IFeatureConfig config)
        {
            InitializeComponent();
            _fieldSetupViewModel = new FieldSetupViewModel(config)
            {
                Owner = this
            };
            DataContext = _fieldSetupViewModel;
        }

    }
}
