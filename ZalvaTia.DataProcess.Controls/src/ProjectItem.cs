using Lorvatra;
using System.Collections.ObjectModel;

namespace ZalvaTia.DataProcess.Controls
{
    /// <summary>
    /// Tree node of a project and its items, shared by the windows that list projects.
    /// </summary>
    public class ProjectItem : BaseTreeItem
    {
        private ObservableCollection<ProjectItem> _children = new ObservableCollection<ProjectItem>();
        public new ObservableCollection<ProjectItem> Children
        {
            get
            {
                return _children;
            }
            set
            {
                _children = value;
                OnPropertyChanged("Children");
            }
        }

        public ProjectItem(string name)
            : base(name)
        {
        }
    }
}
