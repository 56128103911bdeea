/*
 * Builds a panel of action-mapping controls. It starts with three buttons declared in the markup,
 * then each loop pass adds two mapped controls and a slider created in code and placed in the root
 * grid. Each control is bound to an action that is looked up by key in the runtime settings. Every
 * control ends up in one list, in creation order, which Controles exposes. All of this setup is
 * skipped in the designer.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using Core.Modelo;

namespace App.Midi
{
	/// <summary>
	/// A class responsible to present the action mapping controls
	/// </summary>
	public partial class MainShortcutPanel : UserControl, IComponentConnector
	{
        /// <summary>
        /// This list is filled only outside design mode, so in the designer it stays null and
        /// Controles returns null.
        /// </summary>
        private List<ControlBase> controls;
        
        /// <summary>
        /// Default constructor
        /// </summary>
        public MainShortcutPanel()
		{
			this.InitializeComponent();

            // In the designer, neither the settings lookup nor the code-built controls run.
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                // The list holds the three markup buttons first, then each pass's two mapped
                // controls and its slider, in that order.
                this.controls = new List<ControlBase>();
                this.controls.Add(firstButton);
                this.controls.Add(secondButton);
                this.controls.Add(thirdButton);
                DefaultActions cfg = AppRuntime.Settings as DefaultActions;

                firstButton.Setup(new Mapeado(cfg.Actions[StringTable.Get(14939)], null));
                secondButton.Setup(new Mapeado(cfg.Actions[StringTable.Get(14967)], null));
                thirdButton.Setup(new Mapeado(cfg.Actions[StringTable.Get(14903)], null));
                // Each pass creates three controls whose grid rows and action keys are both
                // derived from i plus table offsets, so placement and mapped action advance
                // together from pass to pass.
                for (int i = ConstantTable.GetInt(7044); i < ConstantTable.GetInt(7100); i = i + ConstantTable.GetInt(7096))
                {
                    MappedControl firstControl = new MappedControl();
                    firstControl.Titulo = StringTable.Get(18638);
                    // The last argument is a table-driven flag that chooses which bottom margin
                    // AddToGrid applies.
                    AddToGrid(firstControl, ConstantTable.GetInt(7048), i + ConstantTable.GetInt(7052), ConstantTable.GetInt(7056) != 0);
                    firstControl.Setup(new Mapeado(cfg.Actions[string.Format(StringTable.Get(14867), i + ConstantTable.GetInt(7060))], null));
                    this.controls.Add(firstControl);

                    MappedControl secondControl = new MappedControl();
                    secondControl.Titulo = StringTable.Get(18647);
                    AddToGrid(secondControl, ConstantTable.GetInt(7064), i + ConstantTable.GetInt(7068), ConstantTable.GetInt(7072) != 0);
                    secondControl.Setup(new Mapeado(cfg.Actions[string.Format(StringTable.Get(14884), i + ConstantTable.GetInt(7076))], null));
                    this.controls.Add(secondControl);

                    SliderControl slider = new SliderControl();
                    AddToGrid(slider, ConstantTable.GetInt(7080), i + ConstantTable.GetInt(7084), ConstantTable.GetInt(7088) != 0);
                    slider.Setup(new Mapeado(cfg.Actions[string.Format(StringTable.Get(14848), i + ConstantTable.GetInt(7092))], null));
                    this.controls.Add(slider);
                }
            }
        }

        /// <summary>
        /// Places a control in the grid
        /// </summary>
        /// <param name="control">The control</param>
        /// <param name="column">The grid column</param>
        /// <param name="row">The grid row</param>
        /// <param name="lastRow">Selects the bottom margin</param>
        private void AddToGrid(ControlBase control, int column, int row, bool lastRow = true)
        {
            // Left, top and right margins are the same for every control; only the bottom margin
            // changes with lastRow.
            double left = ConstantTable.GetDouble(6996);
            double top = ConstantTable.GetDouble(7004);
            double right = ConstantTable.GetDouble(7012);
            int bottom;
            if (!lastRow)
            {
                bottom = ConstantTable.GetInt(7020);
            }
            else
            {
                bottom = ConstantTable.GetInt(7024);
            }
            control.Margin = new Thickness(left, top, right, bottom);
            Grid.SetColumn(control, column);
            Grid.SetRow(control, row);
            rootGrid.Children.Add(control);
        }

        public List<ControlBase> Controles
        {
            get
            {
                return controls;
            }
        }
    }
}
