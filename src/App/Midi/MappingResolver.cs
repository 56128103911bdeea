/*
 * Chooses which of two mappings, Primary or Secondary, handles a received control value, and
 * returns an offset through the out parameter. Both properties must be set before Resolve is
 * called, because it reads their controls in every case.
 */
using System;
using Core.Modelo;

namespace App.Midi
{
    /// <summary>
    /// Elige entre dos mapeados el que corresponde a un valor recibido
    /// </summary>
    internal class MappingResolver
    {
        private Mapeado _primary;
        private Mapeado _secondary;

        public Mapeado Primary { get { return _primary; } set { _primary = value; } }
        public Mapeado Secondary { get { return _secondary; } set { _secondary = value; } }

        public Mapeado Resolve(Core.Modelo.Control control, int valor, out int desplazamiento)
        {
            Mapeado resultado = null;
            desplazamiento = -1;

            Core.Modelo.Control control_primario = _primary.Control;
            Core.Modelo.Control control_secundario = _secondary.Control;

            ControlTeclado teclado = control as ControlTeclado;
            if (teclado != null)
            {
                // A keyboard value matching the control's minimum returns null with offset -1, so
                // no mapping is chosen.
                if (teclado.MatchesMinValue(valor))
                    return null;
            }

            ControlMIDI midi = control as ControlMIDI;
            ControlMIDI midi_primario = _primary.Control as ControlMIDI;
            ControlMIDI midi_secundario = _secondary.Control as ControlMIDI;

            // Distance-based choice only applies when both mappings use the same MIDI control and
            // the message is a control change; otherwise the mapping is chosen by matching description.
            if (midi != null && midi_primario != null && midi_secundario != null
                && midi_primario.Describe() == midi_secundario.Describe()
                && midi.TipoMensajeMIDI == TiposMensajesMIDIEnum.ControlChange)
            {
                //Distancia del valor a cada mapeado
                int distancia_primario = Math.Abs(valor - midi_primario.ValorMax.Value);
                // Both ValorMax values must be set. For example, value 100 with maxima 127 and 0
                // gives distances 27 and 100, so Primary wins with offset 28; equal distances go
                // to Secondary.
                int distancia_secundario = Math.Abs(valor - midi_secundario.ValorMax.Value);

                if (distancia_primario < distancia_secundario)
                {
                    resultado = _primary;
                    desplazamiento = distancia_primario + 1;
                }
                else
                {
                    resultado = _secondary;
                    desplazamiento = distancia_secundario + 1;
                }
            }
            else
            {
                // A control whose description differs from the primary's goes to Secondary; either
                // way the offset is 0.
                if (control.Describe() == control_primario.Describe())
                    resultado = _primary;
                else
                    resultado = _secondary;

                desplazamiento = 0;
            }

            return resultado;
        }
    }
}
