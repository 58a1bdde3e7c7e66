/*
 * A dialog that collects X and Y values from two text boxes and exposes them as a Coordinate.
 * Confirm only raises CoordinateAdded and leaves the window open, so the subscriber reads
 * Coordinate and decides what happens next. Cancel closes the window.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Lorvatra.Editor
{
    /// <summary>
    /// Interaction logic for CoordinateWindow.xaml
    /// </summary>
    public partial class CoordinateWindow : Window
    {
        public double X
        {
            get
            {
                double x = 0;
                // Empty or unparsable text leaves x at 0, so "abc" reads as 0. Parsing uses the
                // current culture, which matches the setter's ToString.
                double.TryParse(this.xTBox.Text, out x);
                return x;
            }
            set { this.xTBox.Text = value.ToString(); }
        }
        public double Y
        {
            get
            {
                double y = 0;
                double.TryParse(this.yTBox.Text, out y);
                return y;
            }
            set { this.yTBox.Text = value.ToString(); }
        }

        public CoordinateWindow(Window owner)
        {
            InitializeComponent();
            this.confirmBtn.Click += new RoutedEventHandler(this.ConfirmBtn_Click);
            this.cancelBtn.Click += new RoutedEventHandler(this.CancelBtn_Click);
            this.Owner = owner;
        }

        public event EventHandler CoordinateAdded;

        private void ConfirmBtn_Click(object sender, RoutedEventArgs e)
        {
            // The event is null when nobody has subscribed, and confirming then does nothing.
            if (this.CoordinateAdded != null)
            {
                this.CoordinateAdded(this, e);
            }
        }

        private void CancelBtn_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        public Coordinate Coordinate
        {
            get
            {
                // Builds a new value from the current text on every read.
                return new Coordinate(X, Y);
            }
        }
    }
}
