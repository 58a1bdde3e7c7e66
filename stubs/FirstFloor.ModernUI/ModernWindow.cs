// Stand-in for FirstFloor.ModernUI's ModernWindow: a plain WPF window, written from 013's callers.
using System.Windows;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://firstfloorsoftware.com/ModernUI", "FirstFloor.ModernUI.Windows.Controls")]
[assembly: XmlnsPrefix("http://firstfloorsoftware.com/ModernUI", "mui")]

namespace FirstFloor.ModernUI.Windows.Controls
{
    /// <summary>
    /// The window base of the dialogs; it looks and behaves as a plain <see cref="Window"/>.
    /// </summary>
    public class ModernWindow : Window
    {
    }
}
