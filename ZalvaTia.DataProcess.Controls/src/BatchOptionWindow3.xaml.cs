/*
 * Shows batch options for a caller-supplied collection of project items, using a view model built
 * from that collection as the data context. On close it resets the expand and selection flags on
 * each project item's direct children and then detaches the data context, so the shared items do
 * not carry this window's tree state into their next use.
 */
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
        public BatchOptionWindow3(ObservableCollection<ProjectItem> projectItems)
        {
            InitializeComponent();
            batchOptionAllViewModel = new BatchOptionAllViewModel(projectItems);
            this.DataContext = batchOptionAllViewModel;

            this.ContentRendered += BatchOptionWindow3_ContentRendered;
        }

        private void BatchOptionWindow3_ContentRendered(object sender, EventArgs e)
        {
        }
        protected override void OnClosed(EventArgs e)
        {
            // Only the level directly below each project item is reset; the project items' own
            // flags are left unchanged.
            foreach (var projectItem in batchOptionAllViewModel.ProjectItems)
            {
                foreach (var child in projectItem.Children)
                {
                    child.IsExpanded = false;
                    child.IsSelected = false;
                }
            }
            this.DataContext = null;
            base.OnClosed(e);
        }
    }
}
