using System;

namespace ZalvaTia.DataProcess.Configs
{
    /// <summary>
    /// 标记由 DotSpatial 序列化（XML 文本）保存的属性
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class DotSpatialAttribute : Attribute
    {
    }
}
