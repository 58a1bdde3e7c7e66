using FirstFloor.ModernUI.Windows.Controls;
using ZalvaTia.DataProcess.Controls.ViewModels;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace ZalvaTia.DataProcess.Controls
{
    /// <summary>
    /// BatchOptionWindow3.xaml 的交互逻辑
    /// </summary>
    public partial class BatchOptionWindow3 : ModernWindow
    {
        BatchOptionAllViewModel batchOptionAllViewModel;
        public BatchOptionWindow3(ObservableCollection<ProjectItem> _ProjectItems)
        {
            InitializeComponent();
            batchOptionAllViewModel = new BatchOptionAllViewModel(_ProjectItems);
            this.DataContext = batchOptionAllViewModel;

            this.ContentRendered += BatchOptionWindow2_ContentRendered;
        }

        private void BatchOptionWindow2_ContentRendered(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Shared project items keep their expanded and selected state across windows, so
        /// second-level children are reset before the view model is dropped.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            foreach (var _projectitem in batchOptionAllViewModel.ProjectItems)
            {
                foreach (var _children in _projectitem.Children)
                {
                    _children.IsExpanded = false;
                    _children.IsSelected = false;
                }
            }
            this.DataContext = null;
            base.OnClosed(e);
        }
    }
}
