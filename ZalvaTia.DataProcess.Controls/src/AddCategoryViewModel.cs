/*
 * Backs a dialog that lets the user pick field values to add as new symbology categories. The
 * constructor fills ValueItems with the distinct values of the scheme's classification field that
 * no existing category already uses as legend text, and the user can type more values. Each item's
 * selection change is passed on to SelectedValueItem. Confirm ends the dialog with a true result
 * only when at least one item is checked, while Cancel just closes the owner.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using DotSpatial.Data;
using DotSpatial.Symbology;
using FirstFloor.ModernUI.Windows.Controls;
using Lorvatra;

namespace ZalvaTia.DataProcess.Controls
{
    public class AddCategoryViewModel : BaseViewModel
    {
        private IFeatureScheme _symbology;
        private IFeatureSet _featureSet;

        private IBaseItem _selectedValueItem;
        public IBaseItem SelectedValueItem
        {
            get { return _selectedValueItem; }
            set
            {
                _selectedValueItem = value;
                this.OnPropertyChanged("SelectedValueItem");
            }
        }

        public ObservableCollection<IBaseItem> ValueItems { get; }

        private string _newValue;
        public string NewValue
        {
            get { return _newValue; }
            set
            {
                _newValue = value;
                this.OnPropertyChanged("NewValue");
            }
        }

        public DelegateCommand AddNewValueCmd { get; }
        public DelegateCommand ConfirmCmd { get; }
        public DelegateCommand CancelCmd { get; }

        public AddCategoryViewModel(IFeatureScheme symbology, IFeatureSet featureSet)
        {
            AddNewValueCmd = new DelegateCommand() { ExecuteCommand = AddNewValue };
            ConfirmCmd = new DelegateCommand() { ExecuteCommand = Confirm };
            CancelCmd = new DelegateCommand() { ExecuteCommand = Cancel };
            _symbology = symbology;
            _featureSet = featureSet;
            ValueItems = new ObservableCollection<IBaseItem>();
            // Only unique-value schemes get prefilled; for quantity or custom schemes the list
            // starts empty and holds only typed values.
            if (_symbology.EditorSettings.ClassificationType == ClassificationType.UniqueValues)
            {
                var uniqueValues = CategoryHelper.GetUniqueValues(_symbology.EditorSettings.FieldName, _featureSet.DataTable);
                var categories = _symbology.GetCategories();
                foreach (var dataValue in uniqueValues)
                {
                    // A value is skipped when an existing category's legend text equals it
                    // exactly; for example, values "A" and "B" with a category titled "A" leave
                    // only "B".
                    if (!categories.Any(x => x.LegendText == dataValue.Name))
                    {
                        var baseItem = new BaseItem(dataValue.Name);
                        baseItem.PropertyChanged += BaseItem_PropertyChanged;
                        ValueItems.Add(baseItem);
                    }
                }
            }
        }

        private void BaseItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var propertyName = e.PropertyName;
            switch (propertyName)
            {
                // This fires on both checking and unchecking, so SelectedValueItem becomes
                // whichever item changed last, even one that was just unchecked.
                case "IsSelected":
                    if (sender is IBaseItem selectedItem)
                    {
                        SelectedValueItem = selectedItem;
                    }
                    break;
            }
        }

        private void Cancel(object obj)
        {
            Owner?.Close();
        }

        private void Confirm(object obj)
        {
            if (ValueItems.Where(x => x.IsSelected).Count() > 0)
            {
                if (Owner != null)
                {
                    // Setting DialogResult closes a modally shown window and reports true to the
                    // caller; without an owner nothing happens.
                    Owner.DialogResult = true;
                }
            }
            else
            {
                ModernDialog.ShowMessage("请选择要添加的项", "提示              ", MessageBoxButton.OK, Owner);
            }
        }

        private void AddNewValue(object obj)
        {
            // A typed value is added only once; a name already in the list, whether it came from
            // the data or was typed earlier, is ignored.
            if (!ValueItems.Any(x => x.Name == NewValue))
            {
                var baseItem = new BaseItem(NewValue);
                baseItem.PropertyChanged += BaseItem_PropertyChanged;
                ValueItems.Add(baseItem);
            }
        }
    }
}
