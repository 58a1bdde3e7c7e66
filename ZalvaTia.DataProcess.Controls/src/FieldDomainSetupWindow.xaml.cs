/*
 * Hosts the field-domain editor for one field configuration and exposes its view model to callers.
 * The view model gets this window as Owner, so the dialogs it opens are owned by this window.
 */
using FirstFloor.ModernUI.Windows.Controls;
using System.Collections.Generic;

namespace ZalvaTia.DataProcess.Controls
{
    /// <summary>
    /// FieldDomainSetupWindow.xaml 的交互逻辑
    /// </summary>
    public partial class FieldDomainSetupWindow : ModernWindow
    {
        public FieldDomainSetupViewModel FieldDomainSetupViewModel { get; }
        public FieldDomainSetupWindow(IEnumerable<ZalvaTia.DataProcess.Configs.FieldConfig> allFieldConfigs, ZalvaTia.DataProcess.Configs.FieldConfig fieldConfig)
        {
            InitializeComponent();
            FieldDomainSetupViewModel = new FieldDomainSetupViewModel(allFieldConfigs, fieldConfig) { Owner = this };
            DataContext = FieldDomainSetupViewModel;
        }
    }
}
