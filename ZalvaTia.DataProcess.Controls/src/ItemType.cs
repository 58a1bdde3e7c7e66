/*
 * Kinds of list entry: none, a field, or a value.
 */
namespace ZalvaTia.DataProcess.Controls
{
    /// <summary>
    /// 列表项的类型
    /// </summary>
    public enum ItemType
    {
        None,
        Field,
        Value
    }
}
