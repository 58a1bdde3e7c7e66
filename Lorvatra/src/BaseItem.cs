namespace Lorvatra
{
    /// <summary>
    /// 统一字符串标识，点击信息，是否启用等属性。
    /// </summary>
    public class BaseItem : NotifyClass, IBaseItem
    {
        /// <summary>名称</summary>
        /// <value>The name.</value>
        string _name;
        /// <summary>
        /// 名称
        /// </summary>
        public string Name
        {
            // Every setter in this class raises the change event on each assignment, even when the
            // value is unchanged. The string passed must match the property name exactly, or bound
            // controls will not refresh.
            get { return _name; }
            set { _name = value; OnPropertyChanged("Name"); }
        }

        /// <summary>显示文本</summary>
        /// <value>The text.</value>
        string _text;
        /// <summary>
        /// 显示文本
        /// </summary>
        public string Text
        {
            get { return _text; }
            set { _text = value; OnPropertyChanged("Text"); }
        }

        /// <summary>是否选中</summary>
        /// <value><c>true</c> if this instance is checked; otherwise, <c>false</c>.</value>
        bool _isChecked;
        /// <summary>
        /// 是否选中
        /// </summary>
        public bool IsChecked
        {
            get { return _isChecked; }
            // IsChecked and IsSelected are independent flags. Setting one never changes the other.
            set { _isChecked = value; OnPropertyChanged("IsChecked"); }
        }

        /// <summary>是否选中</summary>
        /// <value><c>true</c> if this instance is checked; otherwise, <c>false</c>.</value>
        bool _isSelected;

        /// <summary>
        /// 是否选中
        /// </summary>
        public bool IsSelected
        {
            get { return _isSelected; }
            set { _isSelected = value; OnPropertyChanged("IsSelected"); }
        }

        /// <summary>
        /// 标记
        /// </summary>
        object _tag;
        /// <summary>
        /// 标记
        /// </summary>
        public object Tag
        {
            get { return _tag; }
            set { _tag = value; OnPropertyChanged("Tag"); }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public BaseItem()
        {

        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="name">名称</param>
        public BaseItem(string name) : this()
        {
            Name = name;
            // With only a name, the display text starts out equal to it. Changing Name later does
            // not update Text.
            Text = name;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="name">名称</param>
        /// <param name="text">显示文本</param>
        public BaseItem(string name, string text) : this()
        {
            // Name and text are stored as given, and either may be null.
            Name = name;
            Text = text;
        }
    }

}
