/*
 * Window code-behind: the constructor builds the view model from the available field
 * configurations and the domain being edited, gives it this window as Owner, and sets it as the
 * DataContext so the XAML bindings reach it.
 */
using FirstFloor.ModernUI.Windows.Controls;
using System.Collections.Generic;
using ZalvaTia.DataProcess.Configs;

namespace ZalvaTia.DataProcess.Controls
{
    /// <summary>
    /// Hosts AffectFieldItemsSetupViewModel: the fields a domain affects.
    /// </summary>
    public partial class AffectFieldsDomainSetupWindow : ModernWindow
    {
        public AffectFieldItemsSetupViewModel AffectFieldItemsSetupViewModel { get; }
        public AffectFieldsDomainSetupWindow(IEnumerable<FieldConfig> fieldConfigs, FieldDomain fieldDomain)
        {
            InitializeComponent();
            AffectFieldItemsSetupViewModel = new AffectFieldItemsSetupViewModel(fieldConfigs, fieldDomain) { Owner = this };
            DataContext = AffectFieldItemsSetupViewModel;
        }
    }
}
