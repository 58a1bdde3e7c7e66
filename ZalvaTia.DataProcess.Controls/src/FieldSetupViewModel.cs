/*
 * Lists a feature configuration's fields and opens domain and constraint dialogs for the selected
 * field. The field list is wrapped once from config.FieldConfigs in the constructor. Changing the
 * selection re-evaluates both commands' enablement. Both dialogs receive every field's FieldConfig
 * plus the selected field's FieldConfig.
 */
using System.Linq;
using System.Windows;
using FirstFloor.ModernUI.Windows.Controls;
using Lorvatra;
using ZalvaTia.DataProcess.Configs;
using MessageBox = FirstFloor.ModernUI.Windows.Controls.ModernDialog;

namespace ZalvaTia.DataProcess.Controls
{
    public class FieldSetupViewModel : BaseViewModel
    {
        private FieldConfigItemCollection _fieldConfigItems;

        public FieldConfigItemCollection FieldConfigItems
        {
            get
            {
                return _fieldConfigItems;
            }
            set
            {
                _fieldConfigItems = value;
                OnPropertyChanged("FieldConfigItems");
            }
        }

        private FieldConfigItem _selectedFieldConfigItem;

        public FieldConfigItem SelectedFieldConfigItem
        {
            get
            {
                return _selectedFieldConfigItem;
            }
            set
            {
                _selectedFieldConfigItem = value;
                // Runs before the property-changed notification, so command enablement is
                // refreshed on every selection change, including a change to null.
                SelectedFieldConfigItemChanged();
                OnPropertyChanged("SelectedFieldConfigItem");
            }
        }

        public DelegateCommand SetDomainCmd { get; set; }

        public DelegateCommand SetConstraintCmd { get; set; }

        public FieldSetupViewModel(IFeatureConfig config)
        {
            this.SetDomainCmd = new DelegateCommand
            {
                CanExecuteCommand = SelectedFieldConfigurationCmdCanExecute,
                ExecuteCommand = SetDomain
            };
            this.SetConstraintCmd = new DelegateCommand
            {
                CanExecuteCommand = SelectedFieldConfigurationCmdCanExecute,
                ExecuteCommand = SetConstraint
            };
            // Assigned to the backing field directly, so no FieldConfigItems change notification
            // is raised during construction.
            _fieldConfigItems = new FieldConfigItemCollection(config.FieldConfigs);
        }

        private void SetConstraint(object obj)
        {
            if (SelectedFieldConfigItem != null)
            {
                var fieldConstraintWindow = new FieldConstraintWindow(FieldConfigItems.Select(x => x.FieldConfig), SelectedFieldConfigItem.FieldConfig) { Owner = Owner };
                fieldConstraintWindow.ShowDialog();
            }
        }

        private void SetDomain(object obj)
        {
            if (SelectedFieldConfigItem != null)
            {
                // The dialog edits the selected FieldConfig's domain list in place, because its
                // view model syncs every tree edit into FieldConfig.FieldDomains.
                var fieldDomainSetupWindow = new FieldDomainSetupWindow(FieldConfigItems.Select(x => x.FieldConfig), SelectedFieldConfigItem.FieldConfig) { Owner = Owner };
                fieldDomainSetupWindow.ShowDialog();
                // Runs after the modal dialog closes and rebuilds the displayed domain text from
                // the updated FieldDomains; without it the list would keep showing the text from
                // before the edit.
                SelectedFieldConfigItem.DomainStr = FieldDomainCollectionItem.DomainsToString(SelectedFieldConfigItem.FieldConfig.FieldDomains);
            }
        }

        private bool SelectedFieldConfigurationCmdCanExecute(object arg)
        {
            return SelectedFieldConfigItem != null;
        }

        private void SelectedFieldConfigItemChanged()
        {
            SetDomainCmd.RaiseCanExecuteChanged();
            SetConstraintCmd.RaiseCanExecuteChanged();
        }
    }
}
