using System;
using System.Collections.Generic;

namespace ZalvaTia.DataProcess.Configs
{
    /// <summary>
    /// 字段配置
    /// </summary>
    public class FieldConfig
    {
        /// <summary>
        /// 字段名
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 别名
        /// </summary>
        public string Caption { get; set; }
        /// <summary>
        /// 分析名
        /// </summary>
        public string AnalysisName { get; set; }
        /// <summary>
        /// 字段类型（未知时按文本）
        /// </summary>
        public Type FieldType { get; set; } = typeof(string);
        /// <summary>
        /// 属性域
        /// </summary>
        public List<FieldDomain> FieldDomains { get; } = new List<FieldDomain>();
    }

    /// <summary>
    /// 字段配置集合
    /// </summary>
    public class FieldConfigCollection : List<FieldConfig>
    {
        /// <summary>
        /// 是否可分析
        /// </summary>
        public bool IsAnalysable { get; set; }
    }
}
