/*
 * Editing row for one field config. On top of the base class's domain editing, it adds an Id and
 * exposes the config's AnalysisName and its Caption, shown as Text. Its domain list is the
 * config's own FieldDomains, so valid domain text edits land in the config. Validation adds a rule
 * for Text and passes every other column to the base.
 */
using ZalvaTia.DataProcess.Configs;
using System;

namespace ZalvaTia.DataProcess.Controls
{
    [Serializable]
    public class FieldConfigItem : FieldDomainCollectionItem
    {
        private int _id = 0;
        public int Id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
                OnPropertyChanged("Id");
            }
        }

        public string AnalysisName
        {
            get
            {
                return FieldConfig?.AnalysisName;
            }
            set
            {
                // With no FieldConfig the write is dropped and no change is raised.
                if (FieldConfig != null)
                {
                    FieldConfig.AnalysisName = value;
                    OnPropertyChanged("AnalysisName");
                }
            }
        }

        public string Text
        {
            get
            {
                return FieldConfig?.Caption;
            }
            set
            {
                // Text writes the config's Caption. As with AnalysisName, nothing happens without
                // a config.
                if (FieldConfig != null)
                {
                    FieldConfig.Caption = value;
                    OnPropertyChanged("Text");
                }
            }
        }

        public FieldConfigItem(FieldConfig fieldItem)
            :base(fieldItem, fieldItem.FieldDomains)
        {
         
        }
        #region IDataErrorInfo

        public override string this[string columnName]
        {
            get
            {
                string result = string.Empty;
                if(columnName == "Text")
                {
                    // Whitespace-only text counts as empty. For example, "  " trims to "" and gets
                    // the message.
                    if (string.IsNullOrEmpty(Text?.Trim()))
                    {
                        result = "别名不能为空";
                    }
                }
                else
                {
                    // The base indexer also sets Error. The assignment below then sets it to the
                    // same value.
                    result = base[columnName];
                }
                Error = result;
                return result;
            }
        }
        #endregion

    }
}
