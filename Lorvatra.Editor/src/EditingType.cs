/*
 * Names the kind of change a finished edit reports: add, update, delete or none.
 */
namespace Lorvatra.Editor
{
    /// <summary>
    /// 要素编辑类型
    /// </summary>
    public enum EditingType
    {
        None,
        Add,
        Update,
        Delete
    }
}
