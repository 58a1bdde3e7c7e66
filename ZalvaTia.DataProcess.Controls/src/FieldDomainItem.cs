/*
 * Wraps a FieldDomain for a tree view, tags it with the field's Type, and writes Name, Parent and
 * Children through to the wrapped domain. Child wrappers are built lazily from
 * FieldDomain.Children on first read, and each gets this item as its Parent.
 */
using ZalvaTia.DataProcess.Configs;
using Lorvatra;
using System;
using System.Collections.ObjectModel;
using ZalvaTia.Resources;

namespace ZalvaTia.DataProcess.Controls
{
	public class FieldDomainItem : BaseTreeItem
	{
        private bool _isInitializing = false;
		#region Properties

		private FieldDomain _fieldDomain = null;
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
        private Type _fieldType = null;
        public Type FieldType
        {
            get
            {
                return _fieldType;
            }
            private set
            {
                _fieldType = value;
                OnPropertyChanged("FieldType");
            }
        }
		public string Name
		{
			get
			{
				return FieldDomain.Name;
			}
			set
			{
				FieldDomain.Name = value;
				OnPropertyChanged("Name");
			}
		}

		FieldDomainItem _parent = null;
		public FieldDomainItem Parent
		{
			get
			{
				// Read without a prior assignment, this makes a new wrapper around
				// FieldDomain.Parent. That wrapper is a different object from the item whose
				// Children holds this one.
				if (_parent == null && FieldDomain.Parent != null)
				{
					_parent = new FieldDomainItem(FieldDomain.Parent, FieldType);
				}
				return _parent;
			}
			set
			{
				_parent = value;
				// Assigning also rewires the domain's own Parent, and null clears it.
				FieldDomain.Parent = _parent != null ? _parent.FieldDomain : null;
				OnPropertyChanged("Parent");
			}
		}
        /// <summary>
        /// 子域合集  当子域合集 改变的时候也要相应改变FieldDomain中的Children集合
        /// </summary>
		ObservableCollection<FieldDomainItem> _children = null;
		public ObservableCollection<FieldDomainItem> Children
		{
			get
			{
				// The children are built once. If FieldDomain.Children is null, this getter keeps
				// returning null.
				if (_children == null && FieldDomain.Children != null)
				{
					_children = new ObservableCollection<FieldDomainItem>();
					foreach (var item in FieldDomain.Children)
					{
						// Setting Parent here also sets each child domain's Parent to this item's
						// domain.
						FieldDomainItem fieldCategoryItem = new FieldDomainItem(item, FieldType) { Parent = this };
						_children.Add(fieldCategoryItem);
					}
				}
				return _children;
			}
			set
			{
				_children = value;
				// Replaces the contents of the domain's Children with the new items' domains, in
				// order, while keeping the same collection object.
				FieldDomain.Children.Clear();
				foreach (var item in _children)
				{
					FieldDomain.Children.Add(item.FieldDomain);
				}
				OnPropertyChanged("Children");
			}
		}
		#endregion Properties

		#region Constructors

		public FieldDomainItem(FieldDomain fieldDomain, Type fieldType)
		{
			_fieldDomain = fieldDomain;
			_fieldType = fieldType;
		}
		#endregion Constructors
    }
}
