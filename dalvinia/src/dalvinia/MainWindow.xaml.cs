/*
 * Main window: binds to a MainViewModel that owns this window and starts with the QR code hidden.
 * On close it stops the view model's HTTP server.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ZalvaTia.MapSky.Controls;

namespace dalvinia
{
    public partial class MainWindow
    {
        private MainViewModel _viewModel;
        public MainWindow()
        {
            InitializeComponent();

            _viewModel = new MainViewModel() { Owner = this, QrCodeVisibility = Visibility.Hidden };
            this.DataContext = _viewModel;

        }

        protected override void OnClosed(EventArgs e)
        {
            _viewModel.HttpServer.Stop();
            base.OnClosed(e);
        }
    }
}
