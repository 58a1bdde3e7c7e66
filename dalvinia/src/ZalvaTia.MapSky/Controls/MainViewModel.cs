/*
 * The main window's view model calls OnPropertyChanged with the property name on every set of
 * QrCodeVisibility, even when the value is unchanged. It also holds the login object that App
 * assigns after a successful login.
 */
using Lorvatra;
using System.Windows;

namespace ZalvaTia.MapSky.Controls
{
    /// <summary>
    /// 主窗体视觉模型
    /// </summary>
    public class MainViewModel : BaseViewModel
    {
        Visibility _qrCodeVisibility;
        /// <summary>
        /// 二维码是否可见
        /// </summary>
        public Visibility QrCodeVisibility
        {
            get { return _qrCodeVisibility; }
            set { _qrCodeVisibility = value; OnPropertyChanged("QrCodeVisibility"); }
        }

        /// <summary>
        /// 程序的HTTP服务（登录时启动的服务）
        /// </summary>
        public dalvinia.Login HttpServer { get; set; }
    }
}
