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
            var selector = VisualTreeExtensions.FindAncestor<ControllerSelector>(item);
            if (selector != null)
            {
                // The selector is written only when its selected device id differs from the
                // control's device id, so it switches to the device the value came from.
                if (!string.Equals(selector.IdDispositivo, control.IdDispositivo))
                {
                    selector.IdDispositivo = control.IdDispositivo;
                }
            }
            ConfigurationTreeView.Refresh(item);
            // Toggle mappings switch the parent panel on or off instead of taking the value;
            // panel is used without a null check, so a toggle item must sit inside a
            // ControlPanel.
            if (DefaultActions.IsToggleAction(item.Mapping.Accion))
            {
                var panel = VisualTreeExtensions.FindAncestor<ControlPanel>(item);
                var resolver = new MappingResolver { Primary = panel.primaryControl.Mapping, Secondary = panel.secondaryControl.Mapping };
                // Resolve picks the primary or secondary mapping for this value; when it returns
                // null, or the type is neither pitch bend nor CC, nothing changes.
                var mapping = resolver.Resolve(item.Mapping.Control, value, out int valor);
                if (mapping != null)
                {
                    if (mapping.Accion.ComandosRecibidos == TipoComandos.ComandoAbsolutoPitchWheel)
                    {
                        panel.SetRunning(ConstantTable.GetInt32(25752) != 0);
                        return;
                    }
                    else if (mapping.Accion.ComandosRecibidos == TipoComandos.ComandoAbsolutoControlChange)
                    {
                        panel.SetRunning(ConstantTable.GetInt32(25760) != 0);
                        return;
                    }
                }
            }
            else
            {
                item.Valor = value;
            }
        }
    }
}
