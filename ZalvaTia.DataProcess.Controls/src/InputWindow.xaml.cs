/*
 * Hosts the input dialog. It builds an InputViewModel from the caller's title, initial value and
 * list, and makes itself the model's owner so the commands can close it through DialogResult.
 * After the dialog closes, the entered text is read through Value.
 */
using FirstFloor.ModernUI.Windows.Controls;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace ZalvaTia.DataProcess.Controls
{
    /// <summary>
    /// InputWindow.xaml 的交互逻辑
    /// </summary>
    public partial class InputWindow : ModernWindow
    {
        InputViewModel _inputViewModel;

        public string Value
        {
            get
            {
                // Reads the view model's current text, so it returns the last typed value whether
                // the dialog was confirmed or cancelled.
                return _inputViewModel.Value;
            }
        }

        public InputWindow(string title = "请输入名称", string value = "", IEnumerable<string> values = null)
        {
            InitializeComponent();

            _inputViewModel = new InputViewModel(title, value, values) { Owner = this };
            this.DataContext = _inputViewModel;
        }
    }
}
