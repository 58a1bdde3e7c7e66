/*
 * Runs the login dialog first, with shutdown held to explicit so that closing it does not end the
 * application. On success, it hands the login's DataContext to the main view model and runs until
 * the main window closes.
 */
using System;
using System.Windows;
using ZalvaTia.MapSky.Controls;

namespace dalvinia
{
    /// <summary>
    /// 程序入口：先登录，登录成功后打开主窗体
    /// </summary>
    public class App : Application
    {
        [STAThread]
        public static void Main()
        {
            var app = new App() { ShutdownMode = ShutdownMode.OnExplicitShutdown };
            var loginWindow = new LoginWindow();
            // A cancelled or closed dialog gives false or null, and Main simply returns.
            if (loginWindow.ShowDialog() != true)
            {
                return;
            }
            var mainWindow = new MainWindow();
            ((MainViewModel)mainWindow.DataContext).HttpServer = (Login)loginWindow.DataContext;
            app.ShutdownMode = ShutdownMode.OnMainWindowClose;
            app.MainWindow = mainWindow;
            app.Run(mainWindow);
        }
    }
}
