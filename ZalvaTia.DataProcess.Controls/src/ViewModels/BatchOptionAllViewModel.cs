using Lorvatra;
using System.Collections.ObjectModel;

namespace ZalvaTia.DataProcess.Controls.ViewModels
{
    /// <summary>
    /// View model of the batch options window: the projects and their items it lists.
    /// </summary>
    public class BatchOptionAllViewModel : BaseViewModel
    {
        private ObservableCollection<ProjectItem> _projectItems = null;
        public ObservableCollection<ProjectItem> ProjectItems
        {
            get
            {
                return _projectItems;
            }
            set
            {
                _projectItems = value;
                OnPropertyChanged("ProjectItems");
            }
        }

        public BatchOptionAllViewModel(ObservableCollection<ProjectItem> projectItems)
        {
            _projectItems = projectItems;
        }
    }
}
