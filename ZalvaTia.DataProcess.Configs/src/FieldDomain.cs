/*
 * Holds a tree of allowed field values, where each node can name other fields whose allowed values
 * depend on choosing it. Nodes convert to and from nested dictionaries keyed by name, built only
 * from dictionaries, lists, strings and nulls. Clone uses that round trip to copy a node with its
 * children and affect fields. Parent links are not part of that form, so they stay null after
 * conversion.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ZalvaTia.Resources;

namespace ZalvaTia.DataProcess.Configs
{
    /// <summary>
    /// 字段属性域（树节点）
    /// </summary>
    public class FieldDomain : IBaseCopy
    {
        /// <summary>
        /// 保存受影响字段的键；其余键都是子节点名
        /// </summary>
        private const string AffectFieldsKey = "$affectFilds";

        /// <summary>
        /// 名称（值）
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 父节点
        /// </summary>
        public FieldDomain Parent { get; set; }
        /// <summary>
        /// 子节点
        /// </summary>
        public List<FieldDomain> Children { get; } = new List<FieldDomain>();
        /// <summary>
        /// 取该值时受影响的字段
        /// </summary>
        public List<AffectField> AffectFields { get; } = new List<AffectField>();

        /// <summary>
        /// 深复制（不含父节点）
        /// </summary>
        public object Clone()
        {
            // Round-tripping through the dictionary form copies every child and affect field;
            // Parent stays null on the copy and on all its descendants.
            var kv = FieldCategoryToKeyValuePair(this);
            return KeyValuePairToFieldCategory(kv);
        }

        /// <summary>
        /// 属性域转为键值对：键为名称，值为子节点字典（无子节点且无受影响字段时为 null）
        /// </summary>
        public static KeyValuePair<string, object> FieldCategoryToKeyValuePair(FieldDomain fieldDomain)
        {
            Dictionary<string, object> value = null;
            // A node with no children and no affect fields maps to a null value, e.g. node "A"
            // with leaf children "B" and "C" becomes A -> {B: null, C: null}.
            if (fieldDomain.Children.Count > 0 || fieldDomain.AffectFields.Count > 0)
            {
                // Child names become dictionary keys, so two children with the same name make
                // ToDictionary throw.
                value = fieldDomain.Children.Select(FieldCategoryToKeyValuePair).ToDictionary(x => x.Key, x => x.Value);
                if (fieldDomain.AffectFields.Count > 0)
                {
                    // Affect fields go into a list under the reserved key, each as a dictionary
                    // holding FieldName, Error and its own allowed domains under "domain".
                    value.Add(AffectFieldsKey, fieldDomain.AffectFields.Select(x => new Dictionary<string, object>
                    {
                        { nameof(AffectField.FieldName), x.FieldName },
                        { nameof(AffectField.Error), x.Error },
                        { "domain", x.FieldDomains.Select(FieldCategoryToKeyValuePair).ToDictionary(y => y.Key, y => y.Value) }
                    }).ToList());
                }
            }
            return new KeyValuePair<string, object>(fieldDomain.Name, value);
        }

        /// <summary>
        /// 键值对转为属性域（父节点由调用方重建）
        /// </summary>
        public static FieldDomain KeyValuePairToFieldCategory(KeyValuePair<string, object> keyValuePair)
        {
            var fieldDomain = new FieldDomain { Name = keyValuePair.Key };
            // Any other value, including null, yields a leaf.
            if (keyValuePair.Value is Dictionary<string, object> children)
            {
                foreach (var child in children)
                {
                    // A key equal to the reserved one whose value is not enumerable falls to the
                    // else branch and becomes an ordinary child.
                    if (child.Key == AffectFieldsKey && child.Value is IEnumerable affectFields)
                    {
                        // List entries that are not dictionaries are skipped.
                        foreach (var item in affectFields.OfType<Dictionary<string, object>>())
                        {
                            // The dictionary indexer needs the FieldName, Error and "domain" keys
                            // to be present and throws KeyNotFoundException otherwise; a present
                            // but null value gives a null string.
                            var affectField = new AffectField { FieldName = item[nameof(AffectField.FieldName)]?.ToString(), Error = item[nameof(AffectField.Error)]?.ToString() };
                            if (item["domain"] is Dictionary<string, object> domains)
                            {
                                affectField.FieldDomains.AddRange(domains.Select(KeyValuePairToFieldCategory));
                            }
                            fieldDomain.AffectFields.Add(affectField);
                        }
                    }
                    else
                    {
                        fieldDomain.Children.Add(KeyValuePairToFieldCategory(child));
                    }
                }
            }
            return fieldDomain;
        }
    }
}
