/*
 * Wraps a FieldConfigCollection as an observable list of FieldConfigItem rows, one per config in
 * source order, all checked at the start. AllFieldsVisible reads or sets the checked state of
 * every row at once. IsAnalysable reads and writes the flag on the wrapped collection. Both raise
 * their change notification on this collection.
 */
using ZalvaTia.DataProcess.Configs;
using System;
using System.Collections.ObjectModel;

namespace ZalvaTia.DataProcess.Controls
{
    public class FieldConfigItemCollection : ObservableCollection<FieldConfigItem>
    {
        #region Public Properties

        /// <summary>
        /// 获取或设置一个值，该值指示是否所有字段均被选中
        /// </summary>
        public bool AllFieldsVisible
        {
            get
            {
                bool allVisible = true;
                foreach (FieldConfigItem item in this)
                {
                    // An empty collection gives true. The scan stops at the first row whose
                    // IsChecked equals false.
                    if (item.IsChecked == false)
                    {
                        allVisible = false;
                        break;
                    }
                }
                return allVisible;
            }
            set
            {
                foreach (FieldConfigItem item in this)
                {
                    // Only rows whose state differs from value are assigned.
                    if (item.IsChecked != value)
                    {
                        item.IsChecked = value;
                    }
                }
                // The notification is raised once, after all rows are set, even when no row
                // changed.
                this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("AllFieldsVisible"));
            }
        }

        /// <summary>
        /// 字段配置
        /// </summary>
        public FieldConfigCollection FieldConfigCollection { get; private set; }

        /// <summary>
        /// 获取或设置一个值，该值指示是否可分析
        /// </summary>
        public bool IsAnalysable
        {
            get
            {
                // This is a pass-through, so the wrapped collection must not be null.
                return FieldConfigCollection.IsAnalysable;
            }
            set
            {
                FieldConfigCollection.IsAnalysable = value;
                this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("IsAnalysable"));
            }
        }

        #endregion

        #region Constructors

        public FieldConfigItemCollection(FieldConfigCollection fieldConfigs)
        {
            FieldConfigCollection = fieldConfigs;
            foreach (var item in fieldConfigs)
            {
                FieldConfigItem fieldConfigItem = new FieldConfigItem(item){ IsChecked = true };
                base.Add(fieldConfigItem);
                // Id is the row's zero-based position at construction time. For example, the third
                // config gets Id 2.
                fieldConfigItem.Id = base.IndexOf(fieldConfigItem);
            }
        }
        #endregion
    }
}
