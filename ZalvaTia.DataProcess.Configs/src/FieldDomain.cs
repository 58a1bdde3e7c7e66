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
        private const string AffectFildsKey = "$affectFilds";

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
        public List<AffectFild> AffectFilds { get; } = new List<AffectFild>();

        /// <summary>
        /// 深复制（不含父节点）
        /// </summary>
        public object Clone()
        {
            var kv = FieldCategoryToKeyValuePair(this);
            return KeyValuePairToFieldCategory(kv);
        }

        /// <summary>
        /// 属性域转为键值对：键为名称，值为子节点字典（无子节点且无受影响字段时为 null）
        /// </summary>
        public static KeyValuePair<string, object> FieldCategoryToKeyValuePair(FieldDomain fieldDomain)
        {
            Dictionary<string, object> value = null;
            if (fieldDomain.Children.Count > 0 || fieldDomain.AffectFilds.Count > 0)
            {
                value = fieldDomain.Children.Select(FieldCategoryToKeyValuePair).ToDictionary(x => x.Key, x => x.Value);
                if (fieldDomain.AffectFilds.Count > 0)
                {
                    value.Add(AffectFildsKey, fieldDomain.AffectFilds.Select(x => new Dictionary<string, object>
                    {
                        { nameof(AffectFild.FieldName), x.FieldName },
                        { nameof(AffectFild.Error), x.Error },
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
            if (keyValuePair.Value is Dictionary<string, object> children)
            {
                foreach (var child in children)
                {
                    if (child.Key == AffectFildsKey && child.Value is IEnumerable affectFilds)
                    {
                        foreach (var item in affectFilds.OfType<Dictionary<string, object>>())
                        {
                            var affectFild = new AffectFild { FieldName = item[nameof(AffectFild.FieldName)]?.ToString(), Error = item[nameof(AffectFild.Error)]?.ToString() };
                            if (item["domain"] is Dictionary<string, object> domains)
                            {
                                affectFild.FieldDomains.AddRange(domains.Select(KeyValuePairToFieldCategory));
                            }
                            fieldDomain.AffectFilds.Add(affectFild);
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
