using System.ComponentModel;
using System.Windows.Controls;
using Core.Modelo;

namespace App.Midi
{
    /// <summary>
    /// Shows the catalogue's toggle and slider actions in the views of their kind: a toggle action
    /// as the primary and secondary control of a ControlPanel, the panel ControlRefresher switches,
    /// and a slider action as a MidiSliderView.
    /// </summary>
    public class ActionKindPanel : UserControl
    {
        public ActionKindPanel()
        {
            if (DesignerProperties.GetIsInDesignMode(this))
            {
                return;
            }
            StackPanel items = new StackPanel();
            foreach (Accion accion in AppRuntime.Settings.Actions.Values)
            {
                if (DefaultActions.IsToggleAction(accion))
                {
                    ControlPanel panel = new ControlPanel();
                    panel.primaryControl.Titulo = accion.NombreGUI_CBBox_Actual;
                    panel.primaryControl.Setup(new Mapeado(accion, null));
                    panel.secondaryControl.Titulo = accion.NombreGUI_CBBox_Actual;
                    panel.secondaryControl.Setup(new Mapeado(accion, null));
                    items.Children.Add(panel);
                }
                else if (DefaultActions.IsSliderAction(accion))
                {
                    MidiSliderView slider = new MidiSliderView();
                    slider.ToolTip = accion.NombreGUI_CBBox_Actual;
                    slider.Setup(new Mapeado(accion, null));
                    items.Children.Add(slider);
                }
            }
            this.Content = items;
        }
    }
}
