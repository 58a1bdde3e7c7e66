/*
 * Provides bindable window commands: minimize, a maximize toggle and close, each acting on the
 * Owner window. The constructor wires each command to a protected virtual method, so subclasses
 * change the behavior by overriding it. Every method does nothing while Owner is null.
 */
using System.Windows;

namespace Lorvatra
{
    /// <summary>
    /// 视觉模型基类
    /// </summary>
    public class BaseViewModel : NotifyClass, IBaseViewModel
    {
        Window _owner;
        /// <summary>
        /// 所属窗体
        /// </summary>
        public Window Owner
        {
            get { return _owner; }
            set { _owner = value; OnPropertyChanged("Owner"); }
        }

        /// <summary>
        /// 最小化命令
        /// </summary>
        public DelegateCommand MinimizeCmd { get; set; }
        /// <summary>
        /// 最大化命令
        /// </summary>
        public DelegateCommand MaximizationCmd { get; set; }
        /// <summary>
        /// 关闭命令
        /// </summary>
        public DelegateCommand CloseCmd { get; set; }
        /// <summary>
        /// 构造函数
        /// </summary>
        public BaseViewModel()
        {
            MinimizeCmd = new DelegateCommand() 
            { 
                ExecuteCommand = Minimize 
            };
            MaximizationCmd = new DelegateCommand() 
            { 
                ExecuteCommand = Maximization 
            };
            CloseCmd = new DelegateCommand() 
            { 
                ExecuteCommand = Close 
            };
        }

        /// <summary>
        /// 关闭
        /// </summary>
        /// <param name="obj">参数</param>
        protected virtual void Close(object obj)
        {
            // Owner must be set by the view before any of these commands has an effect.
            if (Owner != null)
            {
                Owner.Close();
            }
        }

        /// <summary>
        /// 最大化
        /// </summary>
        /// <param name="obj">参数</param>
        protected virtual void Maximization(object obj)
        {
            // A maximized window returns to Normal; any other state, minimized included, becomes
            // Maximized.
            if (Owner != null)
            {
                if (Owner.WindowState == WindowState.Maximized)
                {
                    Owner.WindowState = WindowState.Normal;
                }
                else
                {
                    Owner.WindowState = WindowState.Maximized;
                }
            }
        }

        /// <summary>
        /// 最小化
        /// </summary>
        /// <param name="obj">参数</param>
        protected virtual void Minimize(object obj)
        {
            if (Owner != null)
            {
                Owner.WindowState = WindowState.Minimized;
            }
        }
    }
}
