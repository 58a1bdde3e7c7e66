/*
 * Holds the field configs, their names and the one config being constrained, for binding. Each of
 * the three is settable and raises a change notification.
 */
using ZalvaTia.DataProcess.Configs;
using Lorvatra;
using ZalvaTia.DataProcess.Controls;
using System.Collections.Generic;
using System.Linq;

namespace ZalvaTia.DataProcess.Controls
{
	public class FieldConstraintViewModel : BaseViewModel
	{
        private IEnumerable<FieldConfig> _fieldItems = null;
        private IEnumerable<string> _fieldNames = null;
        private FieldConfig _fieldItem = null;
        public IEnumerable<FieldConfig> FieldItems
        {
            get
            {
                return _fieldItems;
            }
            set
            {
                _fieldItems = value;
                OnPropertyChanged("FieldItems");
            }
        }
        public IEnumerable<string> FieldNames
        {
            get
            {
                return _fieldNames;
            }
            set
            {
                _fieldNames = value;
                OnPropertyChanged("FieldNames");
            }
        }

        public FieldConfig FieldItem
        {
            get
            {
                return _fieldItem;
            }
            set
            {
                _fieldItem = value;
                OnPropertyChanged("FieldItem");
            }
        }

        public FieldConstraintViewModel(IEnumerable<FieldConfig> fieldItems, FieldConfig fieldItem)
		{
            // The backing fields are set directly, so construction raises no change notifications.
            _fieldItems = fieldItems;
            _fieldItem=fieldItem;
			// Select is deferred, so FieldNames re-reads fieldItems on each enumeration and
			// follows later changes to that source. A null fieldItems throws ArgumentNullException
			// here.
			_fieldNames = fieldItems.Select(x=>x.Name);
        }
	}
}
