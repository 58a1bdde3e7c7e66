/*
 * Shows a login dialog whose QR code points at a freshly started Login listener. A random
 * four-digit key, turned into an app name, is what a client must send as "app". When the listener
 * reports success, the dialog closes with DialogResult true. Number text boxes move focus forward
 * once they hold an integer.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ZalvaTia.MapSky.Controls;

namespace dalvinia
{
    /// <summary>
    /// LoginWindow.xaml 的交互逻辑
    /// </summary>
    public partial class LoginWindow
    {
        private Login _loginHelper;
        public LoginWindow()
        {
            InitializeComponent();

            var randomBytes = new byte[4];
            using (var rng = new System.Security.Cryptography.RNGCryptoServiceProvider())
            {
                rng.GetBytes(randomBytes);
            }
            // UInt32 % 8999 gives 0 to 8998, so numKey is 1000 to 9998. For example, 20000 % 8999
            // = 2002, which gives "FT:3002".
            var numKey = 1000 + (int)(BitConverter.ToUInt32(randomBytes, 0) % 8999);
            var appName = string.Format($"FT:{numKey}");
            _loginHelper = new Login(appName, LoginSucceeded);
            this.DataContext = _loginHelper;
            qrcodeImg.Source = _loginHelper.GetQRCodeBitmap();

        }
        private void LoginSucceeded(object sender, EventArgs e)
        {
            // LoginSuccess fires on the listener's callback thread, so DialogResult is set through
            // the dispatcher. For a window opened with ShowDialog, setting it closes the window.
            Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, new Action(()=> {
                this.DialogResult = true;
            }));
        }

        private void TextBox_KeyUp(object sender, KeyEventArgs e)
        {
            var textBox = sender as TextBox;
            if (textBox != null)
            {
                // Empty or non-numeric text fails the parse, so Backspace or a stray letter leaves
                // focus where it is.
                if (Int32.TryParse(textBox.Text, out Int32 val))
                {
                    var key = new TraversalRequest(FocusNavigationDirection.Next);
                    textBox.MoveFocus(key);

                    var nextTextBox = Keyboard.FocusedElement as TextBox;
                    if (nextTextBox != null)
                    {
                        nextTextBox.SelectAll();
                    }
                }
            }
        }
    }
}
