using System.Collections.Generic;

namespace ZalvaTia.DataProcess.Configs
{
    /// <summary>
    /// 受属性域影响的字段
    /// </summary>
    public class AffectField
    {
        /// <summary>
        /// 字段名
        /// </summary>
        public string FieldName { get; set; }
        /// <summary>
        /// 违反时的提示
        /// </summary>
        public string Error { get; set; }
        /// <summary>
        /// 该字段可取的属性域
        /// </summary>
        public List<FieldDomain> FieldDomains { get; } = new List<FieldDomain>();
    }
}
