/*
 * Describes a toolbar button for binding. It takes name and text from BaseItem and adds a tooltip,
 * an icon image and the command to run, and each setter raises PropertyChanged.
 */
using System.Windows.Media.Imaging;

namespace Lorvatra
{
    /// <summary>
    /// The constructors only forward name and text to BaseItem, so ToolTip, Ico and Command stay
    /// null until they are assigned.
    /// </summary>
    public class ToolButtonItem : BaseItem
    {
        /// <summary>提示信息</summary>
        string _toolTip;
        /// <summary>
        /// 提示信息
        /// </summary>
        public string ToolTip
        {
            get { return _toolTip; }
            set { _toolTip = value; OnPropertyChanged("ToolTip"); }
        }

        /// <summary>图标图片</summary>
        BitmapImage _ico;
        /// <summary>
        /// 图标图片
        /// </summary>
        public BitmapImage Ico
        {
            get { return _ico; }
            set { _ico = value; OnPropertyChanged("Ico"); }
        }

       

        /// <summary>命令</summary>
        DelegateCommand _command;
        /// <summary>
        /// 命令
        /// </summary>
        public DelegateCommand Command
        {
            get { return _command; }
            // Assigning a new command raises PropertyChanged, so a bound button picks up the new
            // command.
            set { _command = value; OnPropertyChanged("Command"); }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public ToolButtonItem() : base()
        {

        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="name">名称</param>
        public ToolButtonItem(string name) : base(name)
        {

        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="name">名称</param>
        /// <param name="text">显示文本</param>
        public ToolButtonItem(string name, string text) : base(name, text)
        {

        }
    }
}
