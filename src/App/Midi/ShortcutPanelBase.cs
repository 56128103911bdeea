/*
 * Provides a base for panels that fill a grid with numbered action-mapping controls and keep them
 * in a list exposed through Controles. FillGrid reads the actions from the runtime settings. The
 * list is never cleared, so each call to FillGrid appends to the same list.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Core.Modelo;

namespace App.Midi
{
    public class ShortcutPanelBase : UserControl
    {
        protected List<ControlBase> controls = new List<ControlBase>();

        public ShortcutPanelBase()
        { }

        public List<ControlBase> Controles
        {
            get
            {
                return controls;
            }
        }

        /// <summary>
        /// Fills a grid with numbered action mapping controls
        /// </summary>
        /// <param name="grid">The grid to fill</param>
        /// <param name="keyFormat">Format of the action key, receives the control number</param>
        /// <param name="columns">Column limit</param>
        /// <param name="rows">Row limit</param>
        protected void FillGrid(Grid grid, string keyFormat, int columns, int rows)
        {
            DefaultActions cfg = AppRuntime.Settings as DefaultActions;
            // j numbers the controls across both loops and is not reset for each column, so the
            // numbering runs down each column before moving to the next one.
            int j = ConstantTable.GetInt(7200);
            for (int i = ConstantTable.GetInt(7204); i < columns; i = i + ConstantTable.GetInt(7252))
            {
                for (int k = ConstantTable.GetInt(7208); k < rows; k = k + ConstantTable.GetInt(7248))
                {
                    MappedControl ctrl = new MappedControl();
                    ctrl.Titulo = j.ToString();
                    ctrl.Margin = new Thickness(ConstantTable.GetDouble(7212), ConstantTable.GetDouble(7220), ConstantTable.GetDouble(7228), ConstantTable.GetDouble(7236));
                    Grid.SetColumn(ctrl, i);
                    Grid.SetRow(ctrl, k);
                    grid.Children.Add(ctrl);
                    // The key is keyFormat filled with the same j that is shown in the title, so
                    // the label and the mapped action match.
                    ctrl.Setup(new Mapeado(cfg.Actions[string.Format(keyFormat, j)], null));
                    controls.Add(ctrl);
                    j += ConstantTable.GetInt(7244);
                }
            }
        }
    }
}
