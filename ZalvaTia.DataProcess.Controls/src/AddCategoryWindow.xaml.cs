/*
 * Hosts the add-category dialog. It builds its view model from the given scheme and feature set
 * and sets itself as owner so the commands can close it. SelectedValues returns the Text of every
 * checked item for the caller to read after the dialog ends.
 */
using DotSpatial.Data;
using DotSpatial.Symbology;
using FirstFloor.ModernUI.Windows.Controls;
using Lorvatra;
using System.Collections.Generic;
using System.Linq;
using SYS = System.Windows;
namespace ZalvaTia.DataProcess.Controls
{
    public partial class AddCategoryWindow : ModernWindow
    {
        private AddCategoryViewModel AddCategoryViewModel
        {
            get;
        }
        public List<string> SelectedValues => AddCategoryViewModel.ValueItems
            .Where(x => x.IsSelected)
            .Select(x => x.Text)
            .ToList();

        public AddCategoryWindow(IFeatureScheme symbology, IFeatureSet featureSet)
        {
            InitializeComponent();
            AddCategoryViewModel = new AddCategoryViewModel(symbology, featureSet) { Owner = this };
            DataContext = AddCategoryViewModel;
        }
    }
}
