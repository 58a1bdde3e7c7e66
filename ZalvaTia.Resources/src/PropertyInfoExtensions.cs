/*
 * Lazily keeps the first property seen for each name and skips later ones, preserving the source
 * order, so which duplicate survives depends on that order. Names compare case-sensitively.
 */
using System.Collections.Generic;
using System.Reflection;

namespace ZalvaTia.Resources
{
    /// <summary>
    /// 属性扩展方法
    /// </summary>
    public static class PropertyInfoExtensions
    {
        /// <summary>
        /// 同名属性（如被 new 隐藏的基类属性）只保留第一个
        /// </summary>
        public static IEnumerable<PropertyInfo> DistinctNames(this IEnumerable<PropertyInfo> propertyInfos)
        {
            var names = new HashSet<string>();
            foreach (var propertyInfo in propertyInfos)
            {
                // Add returns false for a name already seen.
                if (names.Add(propertyInfo.Name))
                {
                    yield return propertyInfo;
                }
            }
        }
    }
}
