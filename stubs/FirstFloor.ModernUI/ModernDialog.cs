// Stand-in for FirstFloor.ModernUI's ModernDialog: ShowMessage over the WPF message box,
// written from 013's callers.
using System.Windows;

namespace FirstFloor.ModernUI.Windows.Controls
{
    /// <summary>
    /// A message dialog; ShowMessage asks the user and returns the button pressed.
    /// </summary>
    public class ModernDialog : ModernWindow
    {
        public static MessageBoxResult ShowMessage(string text, string title, MessageBoxButton button, Window owner = null)
        {
            return owner != null
                ? MessageBox.Show(owner, text, title, button)
                : MessageBox.Show(text, title, button);
        }
    }
}
