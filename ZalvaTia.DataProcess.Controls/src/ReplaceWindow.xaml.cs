/*
 * Shows a modal dialog that displays a target path and records how the caller should handle it.
 * The replace, ignore and keep buttons each store a HandleOptions value in _handleOption and close
 * the dialog with DialogResult true. The checkbox state is mirrored into _isSameOption. The caller
 * reads both public fields after ShowDialog returns, and the keep button is visible only when keep
 * is passed as true.
 */
using System.Windows;
using System.Windows.Controls;
using FirstFloor.ModernUI.Windows.Controls;
using Lorvatra;

namespace ZalvaTia.DataProcess.Controls
{
    /// <summary>
    /// ReplaceWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ReplaceWindow : ModernWindow
    {
        public enum HandleOptions
        {
            replace,
            cancel,
            keep,
            ignore
        }

        /// <summary>
        /// These are public fields rather than properties, so no change notification is raised when
        /// they are set.
        /// </summary>
        public bool _isSameOption;
        public HandleOptions _handleOption;
        public ReplaceWindow(string targetPath, bool keep = false)
        {
            InitializeComponent();

            replaceBtn.Click += ReplaceBtn_Click;
            ignoreCopyBtn.Click += IgnoreCopyBtn_Click;
            keepBtn.Click += KeepBtn_Click;
            optionCheckBox.Checked += OptionCheckBox_Checked;
            optionCheckBox.Unchecked += OptionCheckBox_Unchecked;

            // If the window is closed without pressing a button, ignore remains the recorded
            // choice.
            _handleOption = HandleOptions.ignore;
            targetPathTBlock.Text = targetPath;
            targetPathTBlock.ToolTip = targetPath;
            keepBtn.Visibility = keep ? Visibility.Visible : Visibility.Collapsed;
        }

        private void OptionCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            // IsChecked is false whenever Unchecked fires, so reading Value does not encounter
            // null.
            _isSameOption = optionCheckBox.IsChecked.Value;
        }

        private void OptionCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            _isSameOption = optionCheckBox.IsChecked.Value;
        }

        private void KeepBtn_Click(object sender, RoutedEventArgs e)
        {
            _handleOption = HandleOptions.keep;
            // Setting DialogResult closes the modal window and makes ShowDialog return true.
            DialogResult = true;
        }

        private void IgnoreCopyBtn_Click(object sender, RoutedEventArgs e)
        {
            _handleOption = HandleOptions.ignore;
            DialogResult = true;
        }

        private void ReplaceBtn_Click(object sender, RoutedEventArgs e)
        {
            _handleOption = HandleOptions.replace;
            DialogResult = true;
        }

    }
}
