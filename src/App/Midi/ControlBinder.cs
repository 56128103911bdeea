/*
 * Applies an incoming MIDI value to a UI control's mapping. It binds the control to the mapping
 * when the mapping is free or already matches, then sets or widens the bound ControlMIDI's
 * ValorMin/ValorMax by command type and device. For note commands it also pushes the value into
 * the control, and its boolean results and flags are read from ConstantTable.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using App.Midi;
using Core.Modelo;

namespace App.Midi
{
    public class ControlBinder
    {
        /// <summary>
        /// Returns one ConstantTable flag when the action rejects the control and another after
        /// processing.
        /// </summary>
        public static bool ApplyMidiValue(InputDevice device, ControlBase target, Core.Modelo.Control control, int value)
        {
            var mapping = target.Mapping;
            if (mapping.Accion.Accepts(control))
            {
                var force = ConstantTable.GetInt32(25700) != 0;
                // Binds when the mapping has no control or both Describe() strings match;
                // otherwise the existing control stays bound, force keeps its first value, and the
                // range changes below act on that existing control.
                if (mapping.Control == null || string.Equals(mapping.Control.Describe(), control.Describe()))
                {
                    mapping.Control = control;
                    force = ConstantTable.GetInt32(25704) != 0;
                }
                var ctrlMIDI = mapping.Control as ControlMIDI;
                // With force set, the range collapses to the received value before the branches
                // below run.
                if (force && ctrlMIDI != null)
                {
                    ctrlMIDI.ValorMin = value;
                    ctrlMIDI.ValorMax = value;
                }
                if (ctrlMIDI != null)
                {
                    // Absolute commands keep only the latest value, e.g. value 64 gives ValorMin =
                    // ValorMax = 64.
                    if (mapping.Accion.ComandosRecibidos == TipoComandos.ComandoAbsolutoPitchWheel || mapping.Accion.ComandosRecibidos == TipoComandos.ComandoAbsolutoControlChange)
                    {
                        // For a Pulsador on a MackieControlDriver, the incoming value is replaced by
                        // a fixed table value, chosen separately for pitch bend and CC.
                        if (device is MackieControlDriver)
                        {
                            if ((int)ctrlMIDI.TipoMensajeMIDI == (int)TiposMensajesMIDIEnum.NoteOnOff)
                            {
                                if (mapping.Accion.ComandosRecibidos == TipoComandos.ComandoAbsolutoPitchWheel)
                                {
                                    value = ConstantTable.GetInt32(25720);
                                }
                                else
                                {
                                    value = ConstantTable.GetInt32(25724);
                                }
                            }
                        }
                        ctrlMIDI.ValorMin = value;
                        ctrlMIDI.ValorMax = value;
                    }
                    else if (device is MackieControlDriver && (int)ctrlMIDI.TipoMensajeMIDI == (int)TiposMensajesMIDIEnum.NoteOnOff)
                    {
                        ctrlMIDI.ValorMin = ConstantTable.GetInt32(25732);
                        ctrlMIDI.ValorMax = ConstantTable.GetInt32(25736);
                    }
                    else if (device is MidiParameterControl && ((MidiParameterControl)device).Controller.KorgModoNativo)
                    {
                        ctrlMIDI.ValorMin = MidiParameterControl.PadMinimum;
                        ctrlMIDI.ValorMax = MidiParameterControl.PadMaximum;
                    }
                    else
                    {
                        // Otherwise the range widens to include the value: bounds 10..100 with
                        // value 120 become 10..120.
                        if (value < ctrlMIDI.ValorMin)
                        {
                            ctrlMIDI.ValorMin = value;
                        }
                        if (value > ctrlMIDI.ValorMax)
                        {
                            ctrlMIDI.ValorMax = value;
                        }
                    }
                }
            }
            else
            {
                return ConstantTable.GetInt32(25696) != 0;
            }
            if (mapping.Accion.ComandosRecibidos == TipoComandos.ComandoNota)
            {
                // Only note commands write Valor; BeginInvoke queues the write on the UI
                // dispatcher, so this method returns before the assignment runs.
                Application.Current.Dispatcher.BeginInvoke(new Action(() => target.Valor = value));
            }
            return ConstantTable.GetInt32(25744) != 0;
        }

    }
}
