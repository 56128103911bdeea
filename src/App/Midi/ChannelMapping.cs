using Core.Modelo;

namespace App.Midi
{
    /// <summary>
    /// The mapping a channel control edits: an action and the control bound to it.
    /// </summary>
    public class ChannelMapping : Mapeado
    {
        public ChannelMapping(Accion accion, Control control)
            : base(accion, control)
        {
        }

        /// <summary>
        /// Binds the mapping to the given control, for example after it moved to another device.
        /// </summary>
        public void UpdateControl(Control control)
        {
            this.Control = control;
        }
    }
}
