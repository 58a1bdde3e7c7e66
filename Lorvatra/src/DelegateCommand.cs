/*
 * Adapts delegates to ICommand: Execute calls ExecuteCommand when it is set, and CanExecute asks
 * CanExecuteCommand, returning true when there is none.
 */
using System;
using System.Windows.Input;

namespace Lorvatra
{
    /// <summary>
    /// MVVM命令
    /// </summary>
    public class DelegateCommand : ICommand
    {
        /// <summary>
        /// 执行委托
        /// </summary>
        public Action<object> ExecuteCommand = null;
        public Func<object, bool> CanExecuteCommand = null;
        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            if (CanExecuteCommand != null) return CanExecuteCommand(parameter);

            return true;
        }

        public void Execute(object parameter)
        {
            ExecuteCommand?.Invoke(parameter);
        }

        /// <summary>
        /// Bound controls re-query CanExecute only when this is called; nothing in the class raises
        /// the event by itself.
        /// </summary>
        public void RaiseCanExecuteChanged()
        {
            if (CanExecuteChanged != null)
            {
                CanExecuteChanged(this, EventArgs.Empty);
            }
        }
    }
}
