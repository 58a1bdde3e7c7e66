/*
 * Opens a window whose data context is a FieldConstraintViewModel built from all field configs and
 * the one config being constrained.
 */
using DotSpatial.Data;
using ZalvaTia.DataProcess.Configs;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using ZalvaTia.Resources;

namespace ZalvaTia.DataProcess.Controls
{
	/// <summary>
	/// FieldConstraintWindow.xaml 的交互逻辑
	/// </summary>
	public partial class FieldConstraintWindow : CommonWindow
	{
        private FieldConstraintViewModel _fieldConstraintViewModel = null;
        public FieldConstraintWindow(IEnumerable<FieldConfig> fieldItems,FieldConfig fieldItem)
		{
			InitializeComponent();
            _fieldConstraintViewModel = new FieldConstraintViewModel(fieldItems, fieldItem);
            // DataContext is set after InitializeComponent, so the markup's bindings resolve
            // against this view model.
            this.DataContext = _fieldConstraintViewModel;
        }
	}
}
