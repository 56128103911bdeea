using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using App.Midi;
using Core.Modelo;

namespace App.Midi
{
    /// <summary>
    /// Refreshes a control's view after a MIDI value arrives, updating its selector and running
    /// state.
    /// </summary>
    public class ControlRefresher
    {
        public static void RefreshControl(ControlBase item, Core.Modelo.Control control, int value)
        {
            var ctrlXbtnSelec = VisualTreeExtensions.FindAncestor<ControllerSelector>(item);
            if (ctrlXbtnSelec != null)
            {
                // The selector is written only when its current name differs from the control's
                // device name, so it switches to the device the value came from.
                if (!string.Equals(ctrlXbtnSelec.IdDispositivo, control.IdDispositivo))
                {
                    ctrlXbtnSelec.IdDispositivo = control.IdDispositivo;
                }
            }
            ConfigurationTreeView.Refresh(item);
            // Toggle mappings switch the parent panel on or off instead of taking the value;
            // ctrlXbtn1 is used without a null check, so a toggle item must sit inside a
            // ControlPanel.
            if (DefaultActions.IsToggleAction(SingletonHolder065.Invoke(item.Mapping)))
            {
                var ctrlXbtn1 = VisualTreeExtensions.FindAncestor<ControlPanel>(item);
                var buttonSelect = new MappingResolver { Primary = ctrlXbtn1.primaryControl.Mapping, Secondary = ctrlXbtn1.secondaryControl.Mapping };
                // Resolve picks the primary or secondary mapping for this value; when it returns
                // null, or the type is neither pitch bend nor CC, nothing changes.
                var ctrlMIDI = buttonSelect.Resolve(item.Mapping.Control, value, out int valor);
                if (ctrlMIDI != null)
                {
                    if (SingletonHolder065.Invoke(ctrlMIDI).ComandosRecibidos == TipoComandos.ComandoAbsolutoPitchWheel)
                    {
                        ctrlXbtn1.SetRunning(ConstantTable.GetInt32(25752) != 0);
                        return;
                    }
                    else if (SingletonHolder065.Invoke(ctrlMIDI).ComandosRecibidos == TipoComandos.ComandoAbsolutoControlChange)
                    {
                        ctrlXbtn1.SetRunning(ConstantTable.GetInt32(25760) != 0);
                        return;
                    }
                }
            }
            else
            {
                item.Valor = new int?(value);
            }
        }
    }
}
