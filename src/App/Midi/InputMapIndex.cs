/*
 * Indexes the MIDI input mappings of every configured input device so an incoming control event
 * can be matched to its mapping. The constructor walks each device's mappings once, keying all of
 * them by control description and also filing those whose CambiaClase() is true under device id
 * and input channel in a MappingResolver. FindMapping looks a control up by description and, for
 * those mappings, hands the choice between the two slots to that channel's resolver.
 */
using System.Collections.Generic;
using System.Management;
using System.Windows;
using Core.Modelo;

namespace App.Midi
{
    public class InputMapIndex
    {
        private Dictionary<string, Mapeado> _mapeosControles;
        /// <summary>
        /// Device id, then input MIDI channel, to the resolver holding that channel's
        /// EncenderControl and ApagarControl mappings.
        /// </summary>
        private Dictionary<string, Dictionary<int, MappingResolver>> _mapeosControlNotas;

        public InputMapIndex(Configuracion configuracion)
        {
            _mapeosControles = new Dictionary<string, Mapeado>();
            _mapeosControlNotas = new Dictionary<string, Dictionary<int, MappingResolver>>();
            foreach (DispositivoEntrada cadaDispositivo in configuracion.DispositivosEntrada)
            {
                foreach (Mapeado cadaMapeado in cadaDispositivo.Mapeados)
                {
                    // Keys are the control's description across all devices. Two mappings of the
                    // same control (the two slots of a toggle, or the up and down of a scroll) share
                    // the key; the later one is kept, and the consumers tell the two apart.
                    _mapeosControles[cadaMapeado.Control.Describe()] = cadaMapeado;
                    if (cadaMapeado.CambiaClase())
                    {
                        int? numeroCanal = cadaMapeado.obtenCanalMidiEntrada();
                        // A mapping with no input channel goes into no resolver, so FindMapping
                        // returns null for it.
                        if (numeroCanal != null)
                        {
                            if (!_mapeosControlNotas.ContainsKey(cadaDispositivo.Id))
                            {
                                _mapeosControlNotas.Add(cadaDispositivo.Id, new Dictionary<int, MappingResolver>());
                            }
                            Dictionary<int, MappingResolver> idxCanal = _mapeosControlNotas[cadaDispositivo.Id];
                            MappingResolver mapNotas;
                            // The resolver is created on the first mapping for a device and
                            // channel pair, so later mappings of that pair fill the same resolver.
                            if (!idxCanal.ContainsKey((int)numeroCanal))
                            {
                                mapNotas = new MappingResolver();
                                idxCanal.Add((int)numeroCanal, mapNotas);
                            }
                            mapNotas = idxCanal[(int)numeroCanal];
                            // A later mapping with the same technique on the same device and
                            // channel replaces the earlier one; other techniques fill neither
                            // slot.
                            if (cadaMapeado.ObtenTecnicaControl() == TecnicaControl.EncenderControl)
                            {
                                mapNotas.Primary = cadaMapeado;
                            }
                            else if (cadaMapeado.ObtenTecnicaControl() == TecnicaControl.ApagarControl)
                            {
                                mapNotas.Secondary = cadaMapeado;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns null when the control is unknown or no resolver matches; cantidadValoresControl
        /// is always set, even then.
        /// </summary>
        public Mapeado FindMapping(Control Controlador, int valor, out int cantidadValoresControl)
        {
            Mapeado mapeado = null;
            // Default count, left as is when the mapping is returned straight from the description
            // index.
            cantidadValoresControl = System.CONSTANTE_MIDI.VALOR_MAXIMO;
            string nombreControl = Controlador.Describe();
            if (_mapeosControles.ContainsKey(nombreControl))
            {
                mapeado = _mapeosControles[nombreControl];
                if (mapeado.CambiaClase())
                {
                    int? numeroCanal = mapeado.obtenCanalMidiEntrada();
                    string nombreDispositivo = mapeado.Control.IdDispositivo;
                    // Cleared so a mapping with CambiaClase() true is returned only through a
                    // resolver; a missing device or channel entry yields null.
                    mapeado = null;
                    Dictionary<int, MappingResolver> idxCanal;
                    if (numeroCanal != null && _mapeosControlNotas.TryGetValue(nombreDispositivo, out idxCanal))
                    {
                        MappingResolver mapNotas;
                        if (idxCanal.TryGetValue(((int)numeroCanal), out mapNotas))
                        {
                            // The resolver picks the slot from the control and value and sets the
                            // count.
                            mapeado = mapNotas.Resolve(Controlador, valor, out cantidadValoresControl);
                        }
                    }
                }
            }
            return mapeado;
        }
    }
}
