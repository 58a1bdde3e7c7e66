/*
 * Presents the affected fields of one FieldDomain as editable rows and mirrors row edits into
 * FieldDomain.AffectFields. The rows are built on first read of AffectFieldItems, and each affect
 * field is paired with a FieldConfig by name. Once built, adds and removes on the rows are copied
 * into the domain's list. The add command takes a field from FieldConfigs and gives it cloned
 * domains. The remove command drops the checked rows after a confirmation. The set-domain command
 * opens a domain editor for the selected row, and changing the selection re-queries the last two
 * commands.
 */
using ZalvaTia.DataProcess.Configs;
using FirstFloor.ModernUI.Windows.Controls;
using Lorvatra;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ZalvaTia.DataProcess.Controls
{
    /// <summary>
    /// View model for the fields affected by one domain. AffectFieldItems is kept in step with
    /// FieldDomain.AffectFields through its CollectionChanged handler.
    /// </summary>
    public class AffectFieldItemsSetupViewModel : BaseViewModel
    {
        #region Private Fields

        /// <summary>
        /// These are the candidates offered by the add dialog. They are also the lookup that pairs
        /// each affect field with its config by Name.
        /// </summary>
        private IEnumerable<FieldConfig> _fieldConfigs = null;

        /// <summary>
        /// This is the domain whose AffectFields list the rows edit. The constructor assigns it.
        /// </summary>
        private FieldDomain _fieldDomain = null;

        /// <summary>
        /// Stays null until AffectFieldItems is first read, which the constructor does.
        /// </summary>
        private ObservableCollection<AffectFieldItem> _affectFieldItems = null;

        private AffectFieldItem _selectedAffectFieldItem = null;

        #endregion Private Fields

        #region Public Properties

        public IEnumerable<FieldConfig> FieldConfigs
        {
            get
            {
                return _fieldConfigs;
            }
            set
            {
                _fieldConfigs = value;
                OnPropertyChanged("FieldConfigs");
            }
        }

        public FieldDomain FieldDomain
        {
            get
            {
                return _fieldDomain;
            }
            private set
            {
                _fieldDomain = value;
                OnPropertyChanged("FieldDomain");
            }
        }
        public ObservableCollection<AffectFieldItem> AffectFieldItems
        {
            get
            {
                // The lazy build runs once, on first read. The constructor triggers it after
                // setting both backing fields, so FieldDomain and FieldConfigs are already
                // available here.
                if (_affectFieldItems == null)
                {
                    _affectFieldItems = new ObservableCollection<AffectFieldItem>();
                    var affectFields = FieldDomain?.AffectFields;
                    if (affectFields?.Count > 0)
                    {
                        foreach (var affectField in affectFields)
                        {
                            // An affect field whose FieldName matches no config gets no row, but
                            // it stays in FieldDomain.AffectFields. For example, with affect
                            // fields "A" and "B" and only config "A", one row is built.
                            var fieldConfig = FieldConfigs.FirstOrDefault(x => x.Name == affectField.FieldName);
                            if (fieldConfig != null)
                            {
                                AffectFieldItem affectFieldItem = new AffectFieldItem(fieldConfig, affectField);
                                // Adding rows here copies nothing into FieldDomain.AffectFields,
                                // because the handler is attached only after this build. This
                                // keeps the existing affect fields from being added twice.
                                _affectFieldItems.Add(affectFieldItem);
                            }
                        }
                    }
                }
                return _affectFieldItems;
            }
            set
            {
                _affectFieldItems = value;
                // Assigning a new list rewrites FieldDomain.AffectFields from the new rows'
                // AffectField objects, in row order.
                FieldDomain.AffectFields.Clear();
                foreach (var item in _affectFieldItems)
                {
                    FieldDomain.AffectFields.Add(item.AffectField);
                }
                OnPropertyChanged("AffectFieldItems");
            }
        }

        public AffectFieldItem SelectedAffectFieldItem
        {
            get
            {
                return _selectedAffectFieldItem;
            }
            set
            {
                _selectedAffectFieldItem = value;
                // Command availability is re-evaluated before the property change is raised.
                SelectedAffectFieldItemChanged();
                OnPropertyChanged("SelectedAffectFieldItem");
            }
        }
        public DelegateCommand AddAffectFieldItemCmd { get; set; }
        public DelegateCommand RemoveSelectedAffectFieldItemsCmd { get; set; }

        public DelegateCommand SetDomainCmd { get; set; }
        #endregion Public Properties
        #region Constructors

        public AffectFieldItemsSetupViewModel(IEnumerable<FieldConfig> fieldConfigs, FieldDomain fieldDomain)
        {
            // AddAffectFieldItemCmd sets no CanExecuteCommand. The other two commands share a
            // check that requires a selected row.
            AddAffectFieldItemCmd = new DelegateCommand()
            {
                ExecuteCommand = AddAffectField,
            };
            RemoveSelectedAffectFieldItemsCmd = new DelegateCommand()
            {
                CanExecuteCommand = SelectedAffectFieldCmdCanExecute,
                ExecuteCommand = RemoveSelectedAffectFields
            };
            SetDomainCmd = new DelegateCommand()
            {
                CanExecuteCommand = SelectedAffectFieldCmdCanExecute,
                ExecuteCommand = SetDomain
            };
            // The backing fields are set directly, so no notifications are raised. They must be
            // set before AffectFieldItems is read, because its lazy getter uses both.
            _fieldConfigs = fieldConfigs;
            _fieldDomain = fieldDomain;
            // Subscribing after the lazy build means only later row edits are mirrored into the
            // domain.
            AffectFieldItems.CollectionChanged += AffectFieldItems_CollectionChanged;
        }

        #endregion Constructors

        #region Private Methods

        /// <summary>
        /// Each Add puts a new row's AffectField into FieldDomain.AffectFields, and each Remove
        /// takes an old row's AffectField out. Replace and Move leave FieldDomain.AffectFields
        /// unchanged, so moving a row does not reorder the domain's list.
        /// </summary>
        private void AffectFieldItems_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case System.Collections.Specialized.NotifyCollectionChangedAction.Add:
                    if (e.NewItems != null)
                    {
                        foreach (var item in e.NewItems)
                        {
                            // Entries that are not AffectFieldItem are skipped.
                            if (item is AffectFieldItem value)
                            {
                                FieldDomain.AffectFields.Add(value.AffectField);
                            }
                        }
                    }
                    break;
                case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
                    if (e.OldItems != null)
                    {
                        foreach (var item in e.OldItems)
                        {
                            if (item is AffectFieldItem value)
                            {
                                FieldDomain.AffectFields.Remove(value.AffectField);
                            }
                        }
                    }
                    break;
                case System.Collections.Specialized.NotifyCollectionChangedAction.Reset:
                    // ObservableCollection.Clear raises Reset without OldItems, so the domain's
                    // whole list is cleared instead of removing items one by one.
                    FieldDomain.AffectFields.Clear();
                    break;
                case System.Collections.Specialized.NotifyCollectionChangedAction.Replace:
                    break;
                case System.Collections.Specialized.NotifyCollectionChangedAction.Move:
                    break;
                default:
                    break;
            }
        }

        private void RemoveSelectedAffectFields(object obj)
        {
            // The selected row only gates the action. What gets removed is every row with
            // IsSelected set, and that set may not include the selected row.
            if (SelectedAffectFieldItem != null)
            {
                var result = ModernDialog.ShowMessage("是否移除选中的字段？", "移除确认", MessageBoxButton.YesNo,Owner);
                if (result ==MessageBoxResult.Yes)
                {
                    // ToList copies the matches first, because removing from AffectFieldItems
                    // while enumerating a query over it would throw. Each removal raises a Remove
                    // event, and the handler then drops that row's AffectField from the domain.
                    var selectedItems = AffectFieldItems.Where(x => x.IsSelected).ToList();
                    for (int i = selectedItems.Count - 1; i >= 0; i--)
                    {
                        AffectFieldItems.Remove(selectedItems[i]);
                    }
                }
              
            }
        }

        private void AddAffectField(object obj)
        {
            Selector selector = new Selector("请选择字段", FieldConfigs, null, "Name") { Owner = Owner };
            var value = selector.ShowDialog().Value;
            if (value)
            {
                if (selector.SelectValue is FieldConfig fieldConfig)
                {
                    // The duplicate check compares field names. For example, with rows "A" and
                    // "B", choosing "A" again shows a message and adds nothing.
                    if (AffectFieldItems.Any(x => x.Name == fieldConfig.Name))
                    {
                        ModernDialog.ShowMessage("已存在该字段，请选择其他字段。","提示",MessageBoxButton.OK,Owner);
                        return;
                    }
                    AffectField affectField = new AffectField()
                    {
                        FieldName = fieldConfig.Name,
                    };
                    // Each domain of the chosen config is cloned, so later edits to the new affect
                    // field's domains leave the config's own domains untouched.
                    foreach (var item in fieldConfig.FieldDomains)
                    {
                        FieldDomain copyFieldDomain = (FieldDomain)item.Clone();

                        affectField.FieldDomains.Add(copyFieldDomain);
                    }
                    AffectFieldItem affectFieldItem = new AffectFieldItem(fieldConfig, affectField);
                    // Adding the row fires the handler's Add case, which places affectField into
                    // FieldDomain.AffectFields.
                    AffectFieldItems.Add(affectFieldItem);
                }
            }
        }

        private void SelectedAffectFieldItemChanged()
        {
            RemoveSelectedAffectFieldItemsCmd.RaiseCanExecuteChanged();
            SetDomainCmd.RaiseCanExecuteChanged();
        }

        private void SetDomain(object obj)
        {
            if (SelectedAffectFieldItem != null)
            {
                // The dialog edits a config that holds the affected field's own (cloned) domains, so
                // the source field's domains stay as they are.
                var fieldConfig = new FieldConfig { Name = SelectedAffectFieldItem.Name, FieldType = SelectedAffectFieldItem.FieldConfig.FieldType };
                fieldConfig.FieldDomains.AddRange(SelectedAffectFieldItem.AffectField.FieldDomains);
                Window window = new FieldDomainSetupWindow(FieldConfigs, fieldConfig) { Owner =Owner};
                // This text is captured before the dialog opens, for comparison after it closes.
                var before = FieldDomainCollectionItem.DomainsToString(fieldConfig.FieldDomains);
                window.ShowDialog();
                // After the dialog closes, the config's domains are compared as JSON with those before
                // it. Only on a change does DomainStr re-parse and rebuild the item's domain list.
                var str = FieldDomainCollectionItem.DomainsToString(fieldConfig.FieldDomains);
                if (str != before)
                {
                    // Setting DomainStr re-parses the text against the field type and rebuilds the
                    // row's domain items. The parsed domains are written into
                    // AffectField.FieldDomains.
                    SelectedAffectFieldItem.DomainStr = str;
                }
            }
        }
        /// <summary>
        /// Both the remove and set-domain commands use this check, and
        /// SelectedAffectFieldItemChanged re-queries it.
        /// </summary>
        private bool SelectedAffectFieldCmdCanExecute(object arg)
        {
            return SelectedAffectFieldItem != null;
        }
        #endregion Private Methods
    }
}
