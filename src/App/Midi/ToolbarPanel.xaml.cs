using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace App.Midi
{
    /// <summary>
    /// A class responsible to present a grid of action mapping controls
    /// </summary>
    public partial class ToolbarPanel : ShortcutPanelBase, IComponentConnector
	{

        /// <summary>
        /// Every numbered control and its action key are produced by FillGrid in the base class.
        /// </summary>
        public ToolbarPanel()
		{
			this.InitializeComponent();
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                // The column and row limits bound the grid, so the panel gets one control per
                // cell, numbered in column order.
                FillGrid(panelGrid, StringTable.Get(16534), ConstantTable.GetInt(7120), ConstantTable.GetInt(7124));
            }
        }
    }   
}
