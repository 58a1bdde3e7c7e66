using System.Windows;

namespace ZalvaTia.Resources
{
    /// <summary>
    /// 公共窗口基类（dalvinia 与数据处理工具的窗口由此派生）
    /// </summary>
    public class CommonWindow : Window
    {
    }
}
