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
    }
}
