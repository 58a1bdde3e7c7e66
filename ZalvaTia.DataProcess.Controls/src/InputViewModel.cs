/*
 * Backs a one-line text input dialog by holding a title, the typed value and an optional list of
 * strings, and exposing confirm and cancel commands. Each change to Value raises the confirm
 * command's CanExecuteChanged, so confirm is enabled only while the trimmed value is non-empty.
 * Confirm and cancel close the dialog by setting the owner window's DialogResult to true or false.
 * The owner is assigned after construction, so neither command can close anything before that.
 */
using Lorvatra;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ZalvaTia.DataProcess.Controls
{
    public class InputViewModel : BaseViewModel
    {
        private string _title = "请输入名称";

        private string _value = string.Empty;

        private ObservableCollection<string> _values;

        public string Title
        {
            get { return _title; }
            set { _title = value; OnPropertyChanged(nameof(Title)); }
        }

        public string Value
        {
            get { return _value; }
            set { _value = value; OnPropertyChanged(nameof(Value)); UpdateState(); }
        }

        public ObservableCollection<string> Values
        {
            get { return _values; }
            set { _values = value; OnPropertyChanged(nameof(Values)); }
        }

        public DelegateCommand ConfirmCmd { get; set; }

        public DelegateCommand CancelCmd { get; set; }

        public InputViewModel(string title = "请输入名称", string value = "", IEnumerable<string> values = null)
        {
            // ConfirmCmd must exist before Value is set below, because the Value setter calls
            // UpdateState, which raises CanExecuteChanged on this command.
            ConfirmCmd = new DelegateCommand()
            {
                CanExecuteCommand = ConfirmCmdCanExecute,
                ExecuteCommand = Confirm,
            };
            CancelCmd = new DelegateCommand()
            {
                ExecuteCommand = Cancel
            };
            this.Title = title;
            this.Value = value;
            // A null list becomes an empty collection, so Values is never null after construction.
            // The field is set directly, so no change notification fires here.
            if (values == null)
            {
                _values = new ObservableCollection<string>();
            }
            else
            {
                // Copies the given sequence, so later edits to Values do not change the caller's
                // source.
                _values = new ObservableCollection<string>(values);
            }
        }

        private void Cancel(object obj)
        {
            // With no owner assigned, cancel does nothing.
            if (this.Owner != null)
            {
                this.Owner.DialogResult = false;
            }
        }

        private void UpdateState()
        {
            this.ConfirmCmd.RaiseCanExecuteChanged();
        }

        private void Confirm(object obj)
        {
            // Whitespace-only input such as "   " trims to "" and shows a message instead of
            // closing the dialog.
            if (string.IsNullOrEmpty(Value.Trim()))
            {
                FirstFloor.ModernUI.Windows.Controls.ModernDialog.ShowMessage("名称不能为空", "提示              ", System.Windows.MessageBoxButton.OK, this.Owner);
                return;
            }
            if (this.Owner != null)
            {
                this.Owner.DialogResult = true;
            }
        }

        /// <summary>
        /// Queried again each time Value changes. For example, " a " trims to "a" and enables
        /// confirm, while " " disables it.
        /// </summary>
        private bool ConfirmCmdCanExecute(object arg)
        {
            return !string.IsNullOrEmpty(Value.Trim());
        }
    }
}
