/*
 * Backs a dialog that edits one field's domain values as a tree and writes each edit directly into
 * that field's configuration. The constructor wraps the field in a synthetic root node whose
 * children mirror FieldConfig.FieldDomains. A collection-changed handler on every node's Children
 * copies each add and remove into the matching FieldDomain list. The add, remove and affect-fields
 * commands find their target through the selected node, which is searched for on each read, so the
 * items' IsSelected flags are the only selection state.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using FirstFloor.ModernUI.Windows.Controls;
using Lorvatra;
using ZalvaTia.DataProcess.Configs;
using MessageBox = FirstFloor.ModernUI.Windows.Controls.ModernDialog;

namespace ZalvaTia.DataProcess.Controls
{
    public class FieldDomainSetupViewModel : BaseViewModel
    {
        /// <summary>
        /// Top-level nodes shown by the tree; the constructor puts just the root node here.
        /// </summary>
        private ObservableCollection<FieldDomainItem> _fieldDomainItems = new ObservableCollection<FieldDomainItem>();

        private IEnumerable<FieldConfig> _fieldConfigs;
        public IEnumerable<FieldConfig> FieldConfigs
        {
            get { return _fieldConfigs; }
            set
            {
                _fieldConfigs = value;
                OnPropertyChanged("FieldConfigs");
            }
        }
        /// <summary>
        /// Set by the constructor when the field's type name is Int32, Integer or Double; new nodes
        /// then get purely numeric default names.
        /// </summary>
        public bool FieldIsNumber { get; set; }
        private FieldConfig _fieldConfig;

        public FieldConfig FieldConfig
        {
            get { return _fieldConfig; }
            set
            {
                _fieldConfig = value;
                OnPropertyChanged("FieldConfig");
            }
        }
        /// <summary>
        /// Synthetic node named after the field; its FieldDomain is not part of
        /// FieldConfig.FieldDomains, and its children are the field's top-level domains.
        /// </summary>
        private FieldDomainItem _rootFieldDomainItem;

        public FieldDomainItem RootFieldDomainItem
        {
            get { return _rootFieldDomainItem; }
            set
            {
                _rootFieldDomainItem = value;
                OnPropertyChanged("RootFieldDomainItem");
            }
        }

        public ObservableCollection<FieldDomainItem> FieldDomainItems
        {
            get { return _fieldDomainItems; }
            set
            {
                _fieldDomainItems = value;
                OnPropertyChanged("FieldDomainItems");
            }
        }

        /// <summary>
        /// Depth-first, pre-order search that runs again on every read: the first node with
        /// IsSelected set wins, and null is returned when none is selected. Callers that read it
        /// several times repeat the search each time.
        /// </summary>
        public FieldDomainItem SelectedFieldDomainItem
        {
            get
            {
                FieldDomainItem result = null;
                foreach (var item in FieldDomainItems)
                {
                    result = GetSelectedFieldDomainItem(item);
                    if (result != null)
                        break;
                }
                return result;
            }
        }

        public DelegateCommand AddFieldDomainItemCmd { get; set; }
        public DelegateCommand RemoveSelectedFieldDomainItemsCmd { get; set; }

        public DelegateCommand SetAffectFieldsDomainCmd { get; set; }
        /// <summary>
        /// Shared by the public constructor; the remove and affect-fields commands are enabled only
        /// while a node is selected, and adding has no enablement check here.
        /// </summary>
        private FieldDomainSetupViewModel()
        {
            AddFieldDomainItemCmd = new DelegateCommand()
            {
                ExecuteCommand = AddFieldDomainItem
            };
            RemoveSelectedFieldDomainItemsCmd = new DelegateCommand()
            {
                CanExecuteCommand = SelectedFieldDomainItemCmdCanExecute,
                ExecuteCommand = RemoveSelectedFieldDomainItem
            };
            SetAffectFieldsDomainCmd = new DelegateCommand()
            {
                CanExecuteCommand = SelectedFieldDomainItemCmdCanExecute,
                ExecuteCommand = SetAffectFieldsDomain
            };
        }

        /// <summary>
        /// Opens a modal window, owned by this view model's Owner, with every field configuration
        /// and the selected node's FieldDomain; nothing happens when no node is selected.
        /// </summary>
        private void SetAffectFieldsDomain(object obj)
        {
            if (SelectedFieldDomainItem != null)
            {
                var window = new AffectFieldsDomainSetupWindow(FieldConfigs, SelectedFieldDomainItem.FieldDomain) { Owner = Owner };
                window.ShowDialog();
            }
        }

        public FieldDomainSetupViewModel(IEnumerable<FieldConfig> fieldConfigs, FieldConfig fieldConfig)
            : this()
        {
            _fieldConfigs = fieldConfigs;
            // Only these three type names count as numeric; any other type, such as Int64, leaves
            // FieldIsNumber false.
            if (fieldConfig.FieldType.Name == "Int32" || fieldConfig.FieldType.Name == "Integer"
                || fieldConfig.FieldType.Name == "Double")
            {
                FieldIsNumber = true;
            }
            _fieldConfig = fieldConfig;
            // The root is typed as string, unlike the domain nodes below it, which use the field's
            // own type.
            var rootDomain = new FieldDomain { Name = fieldConfig.Name };
            _rootFieldDomainItem = new FieldDomainItem(rootDomain, typeof(string)) { Name = fieldConfig.Name };
            _fieldDomainItems.Add(_rootFieldDomainItem);
            // The existing domains are wrapped and added to the root's Children before any handler
            // is attached, so they are not added to FieldConfig.FieldDomains a second time.
            foreach (var domain in fieldConfig.FieldDomains)
            {
                var fieldDomainItem = new FieldDomainItem(domain, fieldConfig.FieldType);
                _rootFieldDomainItem.Children.Add(fieldDomainItem);
            }

            // Handlers are attached only after the tree is built, for the same reason.
            AddCollectionChangeHandler(RootFieldDomainItem);
            // Selecting the root gives the commands a target, so the first new nodes go under the
            // root; the remove command's enablement is then refreshed to match.
            _rootFieldDomainItem.IsSelected = true;
            RemoveSelectedFieldDomainItemsCmd.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Recursively subscribes the shared sync handler to this node's Children and to the
        /// Children of every descendant.
        /// </summary>
        private void AddCollectionChangeHandler(FieldDomainItem fieldDomainItem)
        {
            fieldDomainItem.Children.CollectionChanged += FieldDomainItems_CollectionChanged;
            foreach (var item in fieldDomainItem.Children)
            {
                AddCollectionChangeHandler(item);
            }
        }
        /// <summary>
        /// Mirrors Add and Remove on a node's Children into the FieldDomain model. A node with no
        /// Parent counts as a top-level domain of the field; otherwise its parent's
        /// FieldDomain.Children is updated. Example: a node added under the root with Parent unset
        /// has its domain appended to FieldConfig.FieldDomains.
        /// </summary>
        private void FieldDomainItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (var item in e.NewItems)
                    {
                        var child = item as FieldDomainItem;
                        if (child != null)
                        {
                            var domain = child.FieldDomain;
                            var parent = child.Parent;
                            if (parent == null)
                            {
                                FieldConfig.FieldDomains.Add(domain);
                            }
                            else
                            {
                                parent.FieldDomain.Children.Add(domain);
                            }
                        }
                    }
                    break;

                case NotifyCollectionChangedAction.Remove:
                    foreach (var item in e.OldItems)
                    {
                        var child = item as FieldDomainItem;
                        if (child != null)
                        {
                            var domain = child.FieldDomain;
                            var parent = child.Parent;
                            if (parent == null)
                            {
                                FieldConfig.FieldDomains.Remove(domain);
                            }
                            else
                            {
                                parent.FieldDomain.Children.Remove(domain);
                            }
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Reset:
                    FieldConfig.FieldDomains.Clear();
                    break;
                default:
                    return;
                case NotifyCollectionChangedAction.Replace:
                    return;
                case NotifyCollectionChangedAction.Move:
                    return;
            }
        }
        /// <summary>
        /// Returns this node if it is selected. Otherwise it returns the first selected node found
        /// in its subtree in child order, or null.
        /// </summary>
        private FieldDomainItem GetSelectedFieldDomainItem(FieldDomainItem fieldDomainItem)
        {
            FieldDomainItem result = null;
            if (fieldDomainItem.IsSelected)
            {
                result = fieldDomainItem;
            }
            else
            {
                foreach (var item in fieldDomainItem.Children)
                {
                    result = GetSelectedFieldDomainItem(item);
                    if (result != null)
                        break;
                }
            }
            return result;
        }

        /// <summary>
        /// Removes selected nodes from this subtree. A selected node is taken out of its parent's
        /// Children, or, when it has no Parent, out of the top-level list or the root's Children;
        /// this fires the sync handler, and its own subtree is not searched. Unselected nodes are
        /// searched from the last child to the first, so a removal never shifts a child that has
        /// not been visited yet.
        /// </summary>
        private void RemoveSelectedFieldDomainItem(FieldDomainItem fieldDomainItem)
        {
            if (fieldDomainItem.IsSelected)
            {
                if (fieldDomainItem.Parent == null)
                {
                    if (FieldDomainItems.Contains(fieldDomainItem))
                    {
                        FieldDomainItems.Remove(fieldDomainItem);
                        return;
                    }
                    if (RootFieldDomainItem.Children.Contains(fieldDomainItem))
                    {
                        RootFieldDomainItem.Children.Remove(fieldDomainItem);
                        return;
                    }
                }
                else
                {
                    fieldDomainItem.Parent.Children.Remove(fieldDomainItem);
                }
            }
            else
            {
                for (int i = fieldDomainItem.Children.Count - 1; i >= 0; i--)
                {
                    FieldDomainItem fieldDomainItemChild = fieldDomainItem.Children[i];
                    RemoveSelectedFieldDomainItem(fieldDomainItemChild);
                }
            }
        }
        /// <summary>
        /// Runs only with a selected non-root node and a Yes in the confirmation dialog. It then
        /// walks the top-level list backwards, removing selected entries and searching the subtrees
        /// of the others.
        /// </summary>
        private void RemoveSelectedFieldDomainItem(object obj)
        {
            if (SelectedFieldDomainItem != null && SelectedFieldDomainItem != RootFieldDomainItem)
            {
                if (MessageBox.ShowMessage("是否删除选中的节点？", "删除确认", MessageBoxButton.YesNo, Owner) == MessageBoxResult.Yes)
                {
                    for (int i = FieldDomainItems.Count - 1; i >= 0; i--)
                    {
                        FieldDomainItem fieldDomainItem = FieldDomainItems[i];
                        if (fieldDomainItem.IsSelected)
                        {
                            FieldDomainItems.Remove(fieldDomainItem);
                        }
                        else
                        {
                            RemoveSelectedFieldDomainItem(fieldDomainItem);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Appends increasing numbers, starting at index, until the name matches no sibling.
        /// Example: prefix A with siblings A1 and A2 gives A3; an empty prefix gives 1, then 2,
        /// then 3.
        /// </summary>
        private string GetDifferentName(IEnumerable<FieldDomainItem> fieldDomainItems, string name, int index = 1)
        {
            var destName = string.Format("{0}{1}", name, index);
            var result = fieldDomainItems.Any(x => x.Name == destName);
            while (result)
            {
                index++;
                destName = string.Format("{0}{1}", name, index);
                result = fieldDomainItems.Any(x => x.Name == destName);
            }
            return destName;
        }
        /// <summary>
        /// Adds a child under the selected node, or under the root when nothing is selected, and
        /// gives it a default name that is unique among its siblings.
        /// </summary>
        private void AddFieldDomainItem(object obj)
        {
            var collection = (SelectedFieldDomainItem == null) ? RootFieldDomainItem.Children : SelectedFieldDomainItem.Children;
            var initName = "类别";
            if (FieldIsNumber)
            {
                initName = string.Empty;
            }
            var destName = GetDifferentName(collection, initName);
            var fieldDomainItem = new FieldDomainItem(new FieldDomain { Name = destName }, FieldConfig.FieldType);
            // Parent is set only when adding below a non-root node. Children added directly under
            // the root keep a null Parent, so the sync handler puts their domain into
            // FieldConfig.FieldDomains.
            if (SelectedFieldDomainItem != null && SelectedFieldDomainItem != RootFieldDomainItem)
            {
                fieldDomainItem.Parent = SelectedFieldDomainItem;
                if (!SelectedFieldDomainItem.IsExpanded)
                {
                    SelectedFieldDomainItem.IsExpanded = true;
                }
            }

            // Adding fires the target collection's sync handler, which writes the new domain into
            // the model.
            collection.Add(fieldDomainItem);
            fieldDomainItem.IsSelected = true;
            // The new node's Children get the sync handler here because AddCollectionChangeHandler
            // ran only at construction; without this, children added under it later would not
            // reach the model.
            fieldDomainItem.Children.CollectionChanged += FieldDomainItems_CollectionChanged;
            RemoveSelectedFieldDomainItemsCmd.RaiseCanExecuteChanged();
            SetAffectFieldsDomainCmd.RaiseCanExecuteChanged();
        }

        private bool SelectedFieldDomainItemCmdCanExecute(object arg)
        {
            return SelectedFieldDomainItem != null;
        }

        private void SelectedFieldDomainItemChanged()
        {
            AddFieldDomainItemCmd.RaiseCanExecuteChanged();
            RemoveSelectedFieldDomainItemsCmd.RaiseCanExecuteChanged();
            SetAffectFieldsDomainCmd.RaiseCanExecuteChanged();
        }
    }
}
