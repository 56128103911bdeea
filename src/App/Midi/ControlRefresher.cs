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
                if (!NameEqualityComparer.Call(SelectedNameReader.Invoke(ctrlXbtnSelec), DeviceNameProvider.Invoke(control)))
                {
                    SingletonHolder65.Invoke(ctrlXbtnSelec, DeviceNameProvider.Invoke(control));
                }
            }
            ConfigurationTreeView.Refresh(item);
            // Toggle mappings switch the parent panel on or off instead of taking the value;
            // ctrlXbtn1 is used without a null check, so a toggle item must sit inside a
            // ControlPanel.
            if (DefaultActions.IsToggleAction(SingletonHolder065.Invoke(TrackSelector.Invoke(item))))
            {
                var ctrlXbtn1 = VisualTreeExtensions.FindAncestor<ControlPanel>(item);
                var buttonSelect = new MappingResolver { Primary = TrackSelector.Invoke(ctrlXbtn1.primaryControl), Secondary = TrackSelector.Invoke(ctrlXbtn1.secondaryControl) };
                // Resolve picks the primary or secondary mapping for this value; when it returns
                // null, or the type is neither pitch bend nor CC, nothing changes.
                var ctrlMIDI = buttonSelect.Resolve(SingletonHolder76.Invoke(TrackSelector.Invoke(item)), value, out int valor);
                if (ctrlMIDI != null)
                {
                    if (StateMachine.Invoke(SingletonHolder065.Invoke(ctrlMIDI)) == TipoEntradaETipo.PitchBend)
                    {
                        ctrlXbtn1.SetRunning(ConstantTable.GetInt32(25752) != 0);
                        return;
                    }
                    else if (StateMachine.Invoke(SingletonHolder065.Invoke(ctrlMIDI)) == TipoEntradaETipo.CC)
                    {
                        ctrlXbtn1.SetRunning(ConstantTable.GetInt32(25760) != 0);
                        return;
                    }
                }
            }
            else
            {
                StaticHolder27.Invoke(item, new int?(value));
            }
        }
    }
}
