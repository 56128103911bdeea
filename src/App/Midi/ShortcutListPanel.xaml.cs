using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using Core.Modelo;

namespace App.Midi
{
    /// <summary>
    /// A class responsible to present shortcuts options
    /// </summary>
    public partial class ShortcutListPanel : UserControl, IComponentConnector
	{
        private List<ControlBase> controls = new List<ControlBase>();

        /// <summary>
        /// Default constructor
        /// </summary>
        public ShortcutListPanel()
		{
			this.InitializeComponent();
        }

        /// <summary>
        /// Content initialization
        /// </summary>
        /// <param name="e">The arguments</param>
        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            // OnInitialized also runs in the designer, where AppRuntime.Settings is not available.
            if (DesignerProperties.GetIsInDesignMode(this))
                return;

            // The placement starts at a fixed cell and fills one column downward before moving to
            // the next one.
            int linha = ConstantTable.GetInt(7128), coluna = ConstantTable.GetInt(7132);
            // One control per configured shortcut, in list order; with an empty list the grid
            // stays empty and Controles is empty.
            foreach (AccionShortcut item in ((DefaultActions)AppRuntime.Settings).Shortcuts)
            {
                MappedControl control = new MappedControl();
                control.Titulo = item.NombreGUI_CBBox_Actual.ToString();
                // The shortcut itself is set as the mapping's Accion, rather than an action looked
                // up by key.
                Mapeado mapeado = new Mapeado();
                mapeado.Accion = item;
                control.Setup(mapeado);
                control.Margin = new Thickness(ConstantTable.GetDouble(7136), ConstantTable.GetDouble(7144), ConstantTable.GetDouble(7152), ConstantTable.GetDouble(7160));
                Grid.SetColumn(control, coluna);
                Grid.SetRow(control, linha);
                listGrid.Children.Add(control);
                controls.Add(control);

                linha += ConstantTable.GetInt(7168);
                // Only an exact match wraps the column, so the row step has to land on this limit
                // or rows keep growing in one column.
                if (linha == ConstantTable.GetInt(7172))
                {
                    linha = ConstantTable.GetInt(7176);
                    coluna += ConstantTable.GetInt(7180);
                }
            }
        }

        /// <summary>
        /// Returns the Controles list
        /// </summary>
        public List<ControlBase> Controles
        {
            get
            {
                return controls;
            }
        }
    }
}
