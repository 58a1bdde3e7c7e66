/*
 * Backs one editable row that holds a field's domains in two synchronized forms: FieldDomainItem
 * wrappers for display, and JSON text in DomainStr for direct editing. It also keeps the live
 * domain collection passed to the constructor, and valid text edits are written back into that
 * collection. DomainsFromString and DomainsToString convert between the JSON object form and
 * FieldDomain lists. While parsing, FieldCategoryItemMatchField drops domains that do not fit the
 * field's type. The IDataErrorInfo indexer flags non-empty text that yields no domains.
 */
using ZalvaTia.DataProcess.Configs;
using Lorvatra;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Web.Script.Serialization;
using ZalvaTia.Resources;

namespace ZalvaTia.DataProcess.Controls
{
    public class FieldDomainCollectionItem: BaseItem,IDataErrorInfo
    {
        #region Public Properties
        /// <summary>
        /// The config supplies Name and the FieldType used for parsing and for wrapping items.
        /// </summary>
        private FieldConfig _fieldConfig = null;
        /// <summary>
        /// 字段配置
        /// </summary>
        public FieldConfig FieldConfig
        {
            get
            {
                return _fieldConfig;
            }
            set
            {
                _fieldConfig = value;
                OnPropertyChanged("FieldConfig");
            }
        }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name
        {
            get
            {
                return FieldConfig?.Name;
            }
            set
            {
                if (FieldConfig != null)
                {
                    FieldConfig.Name = value;
                    OnPropertyChanged("Name");
                }
            }
        }
        /// <summary>
        /// This flag guards against re-entry. While one of the DomainStr and FieldDomainItems
        /// setters updates the other, the other skips its own sync.
        /// </summary>
        private bool DomainEditing { get; set; }
        /// <summary>
        /// This is the owner's collection, either the config's or the affect field's FieldDomains.
        /// It is held by reference, so changes reach the owner.
        /// </summary>
        private ICollection<FieldDomain> _fieldDomains = null;
        private string _domainStr = null;
        public string DomainStr
        {
            get
            {
                return _domainStr;
            }
            set
            {
                // Setting the same text returns without parsing or notifying.
                if (_domainStr != value)
                {
                    _domainStr = value;
                    if (!DomainEditing)
                    {
                        DomainEditing = true;
                        // FieldConfig must be non-null, because its FieldType drives the parse.
                        var fieldDomains = DomainsFromString(FieldConfig.FieldType, _domainStr);
                        // The list is cleared and refilled in place, so the FieldDomainItems
                        // setter and its reverse sync do not run.
                        FieldDomainItems.Clear();
                        foreach (var item in fieldDomains)
                        {
                            FieldDomainItem fieldDomainItem = new FieldDomainItem(item, FieldConfig.FieldType);
                            FieldDomainItems.Add(fieldDomainItem);
                        }
                        // The typed text reaches the domains this row edits (the field's or the affected field's);
                        // text that gives no domains (错误的字符串) leaves them as they were, an emptied text clears them.
                        if ((fieldDomains.Count > 0 || string.IsNullOrEmpty(_domainStr)) && DomainsToString(_fieldDomains) != DomainsToString(fieldDomains))
                        {
                            // Clearing and refilling keeps the collection object the owner holds,
                            // rather than swapping in a new list.
                            _fieldDomains.Clear();
                            fieldDomains.ForEach(_fieldDomains.Add);
                        }
                        DomainEditing = false;
                    }
                    OnPropertyChanged("DomainStr");
                }
            }
        }
        private ObservableCollection<FieldDomainItem> _fieldDomainItems = new ObservableCollection<FieldDomainItem>();
        public ObservableCollection<FieldDomainItem> FieldDomainItems
        {
            get
            {
                return _fieldDomainItems;
            }
            set
            {
                // Assigning a new list re-derives DomainStr from it. Because DomainEditing is set,
                // the DomainStr setter only stores the text and notifies, without re-parsing.
                _fieldDomainItems = value;
                if (!DomainEditing)
                {
                    DomainEditing = true;
                    try
                    {
                        // If serialization throws, for example because two domains map to the same
                        // key, DomainStr is left as it was. The flag is still reset afterwards.
                        DomainStr = DomainsToString(FieldDomainItems);
                    }
                    catch
                    {

                    }
                    DomainEditing = false;
                }
                OnPropertyChanged("FieldDomainItems");
            }
        }
        /// <summary>
        /// Error holds the message from the most recent indexer call, whichever column it checked.
        /// </summary>
        private string _error = null;
        public string Error
        {
            get
            {
                return _error;
            }
            set
            {
                _error = value;
                OnPropertyChanged("Error");
            }
        }
        #endregion
        public FieldDomainCollectionItem(FieldConfig fieldConfig,IEnumerable<FieldDomain> fieldDomains)
        {
            _fieldConfig = fieldConfig;
            // The cast requires an ICollection, so a plain enumerable throws InvalidCastException.
            // This same object is later cleared and refilled by DomainStr edits.
            _fieldDomains = (ICollection<FieldDomain>)fieldDomains;
            foreach (var item in fieldDomains)
            {
                FieldDomainItem fieldDomainItem = new FieldDomainItem(item, fieldConfig.FieldType);
                _fieldDomainItems.Add(fieldDomainItem);
            }
            // With no domains, _domainStr stays null rather than empty. The backing field is set
            // directly, so no parse or notification runs.
            if (FieldDomainItems.Count > 0)
            {
                _domainStr = DomainsToString(FieldDomainItems);
            }
        }

        #region Public Methods

        /// <summary>
        /// 从字符串中获取属性域列表
        /// </summary>
        /// <param name="fieldType">字段类型</param>
        /// <param name="value">值</param>
        /// <returns>属性域列表</returns>
        public static List<FieldDomain> DomainsFromString(Type fieldType, string value)
        {
            List<FieldDomain> result = new List<FieldDomain>();
            // Null or empty text returns an empty list without parsing.
            if (!string.IsNullOrEmpty(value))
            {
                try
                {
                    JavaScriptSerializer javaScriptSerializer = new JavaScriptSerializer();
                    // Lifts the serializer's default limit on input length.
                    javaScriptSerializer.MaxJsonLength = int.MaxValue;
                    // The text must be a JSON object, and each top-level property becomes one
                    // domain.
                    Dictionary<string, object> keyValuePairs = javaScriptSerializer.Deserialize<Dictionary<string, object>>(value);

                    // Domains are added one at a time. An exception partway through returns the
                    // ones already accepted, while a failed Deserialize returns an empty list.
                    foreach (var item in keyValuePairs)
                    {
                        var fieldCategory = FieldDomain.KeyValuePairToFieldCategory(item);
                        // A domain is dropped silently if its name, or any descendant's name, does
                        // not fit the field type. For example, a domain named "x" on an Int32
                        // field is dropped.
                        if (FieldCategoryItemMatchField(fieldType, fieldCategory))
                        {
                            result.Add(fieldCategory);
                        }
                    }
                }
                catch
                {

                }
            }
            return result;
        }
        /// <summary>
        /// 转化字段属性域字典
        /// </summary>
        /// <param name="fieldDomainItems">字段属性域项合集</param>
        /// <returns>键值对</returns>
        public static string DomainsToString(IEnumerable<FieldDomainItem> fieldDomainItems)
        {
            // Null input gives null, unlike the overload below, which gives an empty string for an
            // empty sequence.
            string result = null;
            if (fieldDomainItems != null)
            {
                result = DomainsToString(fieldDomainItems.Select(x => x.FieldDomain));
            }
            return result;
        }

        /// <summary>
        /// 转化字段属性域字典
        /// </summary>
        /// <param name="fieldDomains">字段属性域</param>
        /// <returns>键值对</returns>
        public static string DomainsToString(IEnumerable<FieldDomain> fieldDomains)
        {
            string result = string.Empty;
            // Count enumerates the sequence. An empty sequence gives string.Empty, so two empty
            // lists compare equal as "".
            if (fieldDomains.Count() > 0)
            {
                Dictionary<string, object> keyValuePairs = new Dictionary<string, object>();
                foreach (var item in fieldDomains)
                {
                    var keyValue = FieldDomain.FieldCategoryToKeyValuePair(item);
                    // Dictionary.Add throws on a duplicate key, so two domains that map to the
                    // same key make this method throw.
                    keyValuePairs.Add(keyValue.Key, keyValue.Value);
                }
                result = new JavaScriptSerializer() { MaxJsonLength = int.MaxValue }.Serialize(keyValuePairs);
            }
            return result;
        }
        #endregion
        #region Private Methods

        /// <summary>
        /// 字段属性项字段对应验证
        /// </summary>
        /// <param name="fieldType">字段类型</param>
        /// <param name="fieldCategoryItem">字段属性项</param>
        /// <returns>值，指示是否对应</returns>
        private static bool FieldCategoryItemMatchField(Type fieldType, FieldDomain fieldCategoryItem)
        {
            bool result = false;
            // Only the type's short Name is compared.
            string typeName = fieldType.Name;
            switch (typeName)
            {
                case "Int32":
                case "Integer":
                    int number;
                    // An integer field takes whole numbers only, so "1.5" is rejected.
                    result = int.TryParse(fieldCategoryItem.Name, out number);
                    break;
                case "Double":
                    double value;
                    // Double fields accept any name that double.TryParse accepts under the current
                    // culture.
                    result = double.TryParse(fieldCategoryItem.Name, out value);
                    break;
                default:
                    // Every other field type accepts any name.
                    result = true;
                    break;
            }

            if (result)
            {
                // A domain matches only if every descendant matches too, and the first failing
                // child ends the scan. For example, on an Int32 field, domain "3" with child "x"
                // gives false.
                foreach (var item in fieldCategoryItem.Children)
                {
                    result = FieldCategoryItemMatchField(fieldType, item);
                    if (!result)
                    {
                        break;
                    }
                }
            }
            return result;
        }
        #endregion

        #region IDataErrorInfo
        public virtual string this[string columnName]
        {
            get
            {
                string result = string.Empty;
                // Only DomainStr is validated. Every other column gets an empty message.
                if (columnName == "DomainStr")
                {
                    if (DomainsFromString(FieldConfig.FieldType,DomainStr).Count == 0)
                    {
                        if (!string.IsNullOrEmpty(DomainStr))
                        {
                            result = "错误的字符串";
                        }
                    }
                }
                // Error is set as a side effect, so validating any column overwrites the previous
                // message. For example, checking "Name" clears a DomainStr message held in Error.
                Error = result;
                return result;
            }
        }
        #endregion
    }
}
