/*
 * List entry that extends BaseItem with an item type and raises a property change whenever that
 * type is set.
 */
using Lorvatra;

namespace ZalvaTia.DataProcess.Controls
{
    /// <summary>
    /// 字段列表中的一项：字段名或“无”
    /// </summary>
    public class FieldItem : BaseItem
    {
        private ItemType _itemType;
        /// <summary>
        /// 项的类型
        /// </summary>
        public ItemType ItemType { get { return _itemType; } set { _itemType = value; OnPropertyChanged("ItemType"); } }
    }
}
