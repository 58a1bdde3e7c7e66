using FirstFloor.ModernUI.Windows.Controls;
using System.Collections;
using System.Windows;

namespace ZalvaTia.DataProcess.Controls
{
    /// <summary>
    /// Pick-one dialog: lists the items by the given member and returns the chosen one in
    /// SelectValue when the user confirms.
    /// </summary>
    public partial class Selector : ModernWindow
    {
        public object SelectValue { get; private set; }

        public Selector(string title, IEnumerable items, object selectValue, string displayMemberPath)
        {
            InitializeComponent();
            Title = title;
            itemsLBox.DisplayMemberPath = displayMemberPath;
            itemsLBox.ItemsSource = items;
            itemsLBox.SelectedItem = selectValue;
            SelectValue = selectValue;
            confirmBtn.Click += ConfirmBtn_Click;
        }

        private void ConfirmBtn_Click(object sender, RoutedEventArgs e)
        {
            SelectValue = itemsLBox.SelectedItem;
            DialogResult = true;
        }
    }
}
