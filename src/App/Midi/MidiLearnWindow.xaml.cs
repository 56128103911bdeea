/*
 * Runs a MIDI learn wizard that works out which controls of one device act as a pad's touch, X
 * axis and Y axis. The decoder's ControlChanged events add samples to the list of the current
 * step, a step closes when its first control arrives again, and the advance to the next step is
 * queued on the dispatcher. After the Idle, Touch, X and Y steps, ResolveControls checks that
 * every step began and ended with the same touch control and values, picks for each axis the
 * control whose starting value moved most between steps, and derives value ranges from the
 * samples. A device whose profile is a fixed pad skips capture and closes at once, and a timer
 * clears a step that starts but does not close in time.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace App.Midi {

    /// <summary>
    /// Interaction logic for MidiLearnWindow.xaml
    /// </summary>
    public partial class MidiLearnWindow : Window {

        /// <summary>
        /// The numeric order matters: AvanzarEstado moves forward by incrementing, so the steps run
        /// Idle, Touch, X, Y and then Finished.
        /// </summary>
        private enum WizardStep { Idle = 0, Touch = 1, X = 2, Y = 3, Finished = 4 };

        /// <summary>
        /// Used as seconds by TimeSpan.FromSeconds when the timer is built.
        /// </summary>
        private static readonly int _TMR_CAPTURA_TIMEOUT = 15; //SEG

        /// <summary>
        /// Holds the panel, caption and sample list for each capture step. Finished has no entry,
        /// so a message must never be handled while m_Estado is Finished; the queued-advance flag
        /// is still set at that point and blocks it.
        /// </summary>
        private Dictionary<WizardStep, PageState> m_MAP_UI;

        private WizardStep m_Estado;
        private InputManager m_MIDIDecoder;
        /// <summary>
        /// Started by the first sample of a step and stopped when the step advances or the window
        /// closes.
        /// </summary>
        private DispatcherTimer m_TMR_CapturaMensajeTimeout;
        /// <summary>
        /// The three results are null until a fixed pad mapping or a successful ResolveControls
        /// fills them; a failed ResolveControls sets them back to null.
        /// </summary>
        private Core.Modelo.ControlMIDI _ref_CtrlTouch;
        private Core.Modelo.ControlMIDI _ref_CtrlX;
        private Core.Modelo.ControlMIDI _ref_CtrlY;
        // An advance or close is queued on the dispatcher; messages until it runs belong to no step.
        private bool m_AvanceEncolado;

        /// <summary>
        /// Read by the caller after the dialog closes with a true result.
        /// </summary>
        public Core.Modelo.ControlMIDI CtrlTouch {
            get { return _ref_CtrlTouch; }
        }
        
        public Core.Modelo.ControlMIDI CtrlX {
            get { return _ref_CtrlX;  }
        }

        public Core.Modelo.ControlMIDI CtrlY {
            get { return _ref_CtrlY; }
        }

        public MidiLearnWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Only this constructor builds the step map, the timer and the decoder subscription. The
        /// map must exist before MostrarEstadoEspera, and the timer before the subscription,
        /// because the handler uses both.
        /// </summary>
        public MidiLearnWindow(Window owner, InputManager refDecoder):this()
        {
            WindowLinkHelpers.LinkOwnedWindow(this, owner);
            m_MAP_UI = new Dictionary<WizardStep, PageState>()
            {
                {WizardStep.Idle,   new PageState(){Samples = new List<MidiSample>(), Panel = StepBorderOne,   Caption = AppRuntime.Translator.GetString("Captura Mensaje.Inicio")}},
                {WizardStep.Touch,  new PageState(){Samples = new List<MidiSample>(), Panel = StepBorderTwo,   Caption = AppRuntime.Translator.GetString("Captura Mensaje.Touch")}},
                {WizardStep.X,      new PageState(){Samples = new List<MidiSample>(), Panel = StepBorderThree, Caption = AppRuntime.Translator.GetString("Captura Mensaje.EsperandoX")}},
                {WizardStep.Y,      new PageState(){Samples = new List<MidiSample>(), Panel = StepBorderFour,  Caption = AppRuntime.Translator.GetString("Captura Mensaje.EsperandoY")}},
            };
            InicializarUI();
            m_TMR_CapturaMensajeTimeout = new DispatcherTimer();
            m_TMR_CapturaMensajeTimeout.Interval = TimeSpan.FromSeconds(_TMR_CAPTURA_TIMEOUT);
            m_TMR_CapturaMensajeTimeout.Tick += m_TMR_CapturaMensajeTimeout_Tick;
            m_MIDIDecoder = refDecoder;
            m_MIDIDecoder.ControlChanged += new EventHandler<InputDevice.ControlChangedEventArgs>(m_MIDIDecoder_InformaMensajeAnalizado);
            MostrarEstadoEspera();
        }

        private void InicializarUI() {
            Title = AppRuntime.Translator.GetString("Captura Mensaje.Titulo");
            ActionButton.Content = AppRuntime.Translator.GetString("UI_Caption.Button.Botón Cancelar");
        }

        /// <summary>
        /// Every message is ignored while an advance or close is waiting on the dispatcher, so late
        /// messages from the step that just ended are kept out of the next one.
        /// </summary>
        private void m_MIDIDecoder_InformaMensajeAnalizado(object sender, InputDevice.ControlChangedEventArgs e) {
            if (m_AvanceEncolado) {
                return;
            }
            Core.Modelo.ControlMIDI control = e.Control as Core.Modelo.ControlMIDI;
            // The device is looked up by the control's device id; the cast gives null when that
            // device is not a MidiParameterControl.
            MidiParameterControl parametro = control != null ? m_MIDIDecoder.DevicesByKey[control.IdDispositivo] as MidiParameterControl : null;

            // Dispositivo con mapeo fijo del pad: no hace falta capturar
            if (parametro != null && parametro.Profile.Label == DeviceLabel.XYPad) {
                // A device labelled as a pad but without HasXYPad falls through to normal capture.
                if (parametro.Controller.HasXYPad) {
                    this._ref_CtrlTouch = new Core.Modelo.ControlMIDI() {
                        IdDispositivo = control.IdDispositivo,
                        Canal = MidiParameterControl.PadChannel,
                        TipoMensajeMIDI = MidiParameterControl.PadMessageType,
                        Direccion = MidiParameterControl.PadTouchNumber,
                        ValorMin = MidiParameterControl.PadMinimum,
                        ValorMax = MidiParameterControl.PadMaximum
                    };
                    this._ref_CtrlX = new Core.Modelo.ControlMIDI() {
                        IdDispositivo = control.IdDispositivo,
                        Canal = MidiParameterControl.PadChannel,
                        TipoMensajeMIDI = MidiParameterControl.PadMessageType,
                        Direccion = MidiParameterControl.PadXNumber,
                        ValorMin = MidiParameterControl.PadMinimum,
                        ValorMax = MidiParameterControl.PadMaximum
                    };
                    this._ref_CtrlY = new Core.Modelo.ControlMIDI() {
                        IdDispositivo = control.IdDispositivo,
                        Canal = MidiParameterControl.PadChannel,
                        TipoMensajeMIDI = MidiParameterControl.PadMessageType,
                        Direccion = MidiParameterControl.PadYNumber,
                        ValorMin = MidiParameterControl.PadMinimum,
                        ValorMax = MidiParameterControl.PadMaximum
                    };
                    // The fixed mapping skips the whole wizard. Closing is queued on the
                    // dispatcher once, and the early return keeps this message out of any step's
                    // samples.
                    m_AvanceEncolado = true;
                    Application.Current.Dispatcher.BeginInvoke(new Action(CerrarVentana));
                    return;
                }
            }

            if (control != null) {
                // Only Control Change and Note On/Off messages count as samples; all other message
                // types are dropped.
                if (control.TipoMensajeMIDI == Core.Modelo.TiposMensajesMIDIEnum.ControlChange || control.TipoMensajeMIDI == Core.Modelo.TiposMensajesMIDIEnum.NoteOnOff) {
                    // PageState is a struct, so this is a copy, but Samples is a shared list, so
                    // adding to it changes the stored step.
                    PageState msgInfo = m_MAP_UI[m_Estado];
                    List<MidiSample> muestras = msgInfo.Samples;
                    if (muestras.Count == 0) {
                        // The timeout starts with the first sample of a step and is not started
                        // again for the following samples.
                        m_TMR_CapturaMensajeTimeout.Start();
                    }

                    muestras.Add(new MidiSample() { Control = e.Control, Value = e.Valor });
                    // El paso termina cuando vuelve a llegar el control con el que empezó
                    if (muestras.Count > 1) {
                        // Describe() is the identity of a control throughout: two messages are the
                        // same control when their descriptions match, whatever their values.
                        if (e.Control.Describe() == muestras[0].Control.Describe()) {
                            // This check always returns true, so every repeat of the step's first
                            // control advances the wizard.
                            if (AvanceAutomaticoHabilitado()) {
                                // Advancing goes through the dispatcher, so the step change and
                                // the UI updates run on the window's thread rather than inside the
                                // decoder's event. It is queued once per step.
                                m_AvanceEncolado = true;
                                Application.Current.Dispatcher.BeginInvoke(new Action(AvanzarEstado));
                            }
                        }
                    }
                }
            }
        }

        protected override void OnClosing(CancelEventArgs e) {
            // A new delegate for the same target and method removes the existing subscription, so
            // the decoder stops calling into a closed window; its timeout stops with it.
            this.m_MIDIDecoder.ControlChanged -= new EventHandler<InputDevice.ControlChangedEventArgs>(m_MIDIDecoder_InformaMensajeAnalizado);
            this.m_TMR_CapturaMensajeTimeout.Stop();
        }

        /// <summary>
        /// Clears every step's samples, hides all four panels and returns to Idle, which shows the
        /// first panel again and lets messages through.
        /// </summary>
        private void MostrarEstadoEspera() {
            foreach (PageState ctrlInfo_Item in m_MAP_UI.Values) {
                ctrlInfo_Item.Samples.Clear();
            }
            StepBorderOne.Visibility = System.Windows.Visibility.Hidden;
            StepBorderTwo.Visibility = System.Windows.Visibility.Hidden;
            StepBorderThree.Visibility = System.Windows.Visibility.Hidden;
            StepBorderFour.Visibility = System.Windows.Visibility.Hidden;
            m_Estado = WizardStep.Idle;
            InformeCaptura(m_Estado);
        }

        /// <summary>
        /// Besides showing the step's panel and caption, this clears its samples and lowers the
        /// queued-advance flag, so capture for the new step begins only from here.
        /// </summary>
        private void InformeCaptura(WizardStep estado) {
            PageState msgInfo = m_MAP_UI[estado];
            msgInfo.Panel.Visibility = System.Windows.Visibility.Visible;
            StepTitle.Text = msgInfo.Caption;
            msgInfo.Samples.Clear();
            m_AvanceEncolado = false;
        }

        private void OcultarEstado(WizardStep estado) {
            PageState msgInfo = m_MAP_UI[estado];
            msgInfo.Panel.Visibility = System.Windows.Visibility.Hidden;
        }

        /// <summary>
        /// After the warning, only the current step's samples are cleared, so the user redoes that
        /// step and the next message starts the timer again.
        /// </summary>
        private void m_TMR_CapturaMensajeTimeout_Tick(object sender, EventArgs e) {
            m_TMR_CapturaMensajeTimeout.Stop();
            string sMsj = AppRuntime.Translator.GetString("Captura Mensaje.Timeout");
            MessageDisplayer.ShowWarning(this, sMsj);
            PageState msgInfo = m_MAP_UI[m_Estado];
            msgInfo.Samples.Clear();
        }

        private bool AvanceAutomaticoHabilitado() {
            return true;
        }

        /// <summary>
        /// Runs on the dispatcher. At Finished the flag stays set, so messages are ignored while
        /// the retry question is open.
        /// </summary>
        private void AvanzarEstado() {
            m_TMR_CapturaMensajeTimeout.Stop();
            OcultarEstado(m_Estado);
            m_Estado++;
            if (m_Estado == WizardStep.Finished) {
                // ResolveControls can index each step's samples because a step only advances after
                // at least two samples, the first and a repeat of it.
                if (ResolveControls()) {
                    DialogResult = true;
                    Close();
                    return;
                }
                string sMsj = AppRuntime.Translator.GetString("Captura Mensaje.Reintentar");
                // Answering OK restarts from Idle with all samples cleared. Any other answer
                // closes the window with a false result.
                if (MessageDisplayer.AskQuestion(this, sMsj) == MessageBoxResult.OK) {
                    MostrarEstadoEspera();
                    return;
                }
                DialogResult = false;
                Close();
                return;
            }
            InformeCaptura(m_Estado);
        }

        /// <summary>
        /// Each step's first and last samples are taken as a touch press and release. The touch's
        /// values come from the first step, and every other step must repeat the same control with
        /// the same values. Those two samples are then removed, and the remaining samples are used
        /// to find the axes.
        /// </summary>
        public bool ResolveControls() {
            bool resultado = true;
            Core.Modelo.ControlMIDI touch = null;
            Core.Modelo.ControlMIDI ejeX = null;
            Core.Modelo.ControlMIDI ejeY = null;

            // Cada paso empieza y termina con el mismo control: el touch
            foreach (PageState pagina in m_MAP_UI.Values) {
                MidiSample primero = pagina.Samples[0];
                // Samples store the base Control type; the cast assumes every sample is a
                // ControlMIDI, as the handler only stores controls that passed that cast.
                Core.Modelo.ControlMIDI ctrlPrimero = (Core.Modelo.ControlMIDI)primero.Control;
                MidiSample ultimo = pagina.Samples[pagina.Samples.Count - 1];
                Core.Modelo.ControlMIDI ctrlUltimo = (Core.Modelo.ControlMIDI)ultimo.Control;
                if (ctrlUltimo.Describe() != ctrlPrimero.Describe()) {
                    resultado = false;
                    break;
                }
                if (touch == null) {
                    touch = ctrlUltimo;
                    // Touch values are taken from its edges: the last sample (release) becomes
                    // ValorMin and the first (press) becomes ValorMax. For example, press 127 and
                    // release 0 give Min 0 and Max 127.
                    touch.ValorMin = ultimo.Value;
                    touch.ValorMax = primero.Value;
                } else if (touch.Describe() != ctrlUltimo.Describe() || touch.ValorMin != ultimo.Value || touch.ValorMax != primero.Value) {
                    resultado = false;
                    break;
                }
                // After the press and release are removed, a step that held only those two samples
                // is left empty.
                pagina.Samples.RemoveAt(0);
                pagina.Samples.RemoveAt(pagina.Samples.Count - 1);
            }

            if (resultado) {
                Dictionary<string, Core.Modelo.ControlMIDI> controles = new Dictionary<string, Core.Modelo.ControlMIDI>();
                Dictionary<string, int> inicioTouch = new Dictionary<string, int>();
                Dictionary<string, int> inicioX = new Dictionary<string, int>();
                Dictionary<string, int> deltaX = new Dictionary<string, int>();
                Dictionary<string, int> deltaY = new Dictionary<string, int>();

                // inicioTouch keeps the first value each control showed in the Touch step;
                // controles keeps the most recent control object seen for each description.
                foreach (MidiSample muestra in m_MAP_UI[WizardStep.Touch].Samples) {
                    string clave = muestra.Control.Describe();
                    if (!inicioTouch.ContainsKey(clave)) {
                        inicioTouch.Add(clave, muestra.Value);
                    }
                    controles[clave] = (Core.Modelo.ControlMIDI)muestra.Control;
                }

                foreach (MidiSample muestra in m_MAP_UI[WizardStep.X].Samples) {
                    string clave = muestra.Control.Describe();
                    if (inicioTouch.ContainsKey(clave) && !deltaX.ContainsKey(clave)) {
                        // The X shift of a control is its first value in the X step minus its
                        // first value in the Touch step. For example, 10 in Touch and 90 in X give
                        // a shift of 80.
                        deltaX.Add(clave, muestra.Value - inicioTouch[clave]);
                    }
                    if (!inicioX.ContainsKey(clave)) {
                        inicioX.Add(clave, muestra.Value);
                    }
                    controles[clave] = (Core.Modelo.ControlMIDI)muestra.Control;
                }

                foreach (MidiSample muestra in m_MAP_UI[WizardStep.Y].Samples) {
                    string clave = muestra.Control.Describe();
                    if (inicioX.ContainsKey(clave) && !deltaY.ContainsKey(clave)) {
                        // The Y shift is measured from the control's first value in the X step.
                        // For example, 30 in X and 5 in Y give -25, which marks that axis as
                        // reversed below.
                        deltaY.Add(clave, muestra.Value - inicioX[clave]);
                    }
                    controles[clave] = (Core.Modelo.ControlMIDI)muestra.Control;
                }

                // Por cada eje, el control que más se desplazó
                int?[] mayorDesplazamiento = new int?[2];
                bool[] invertido = new bool[2];
                Dictionary<string, int>[] desplazamientos = new Dictionary<string, int>[] { deltaX, deltaY };
                Core.Modelo.ControlMIDI[] ejes = new Core.Modelo.ControlMIDI[2];
                for (int i = 0; i < 2; i++) {
                    foreach (KeyValuePair<string, int> par in desplazamientos[i]) {
                        int distancia = Math.Abs(par.Value);
                        // Only a strictly larger absolute shift replaces the current choice, so on
                        // a tie the control found first wins. A control absent from both steps of
                        // a pair has no shift and cannot be chosen.
                        if (mayorDesplazamiento[i].HasValue && !(distancia > mayorDesplazamiento[i])) {
                            continue;
                        }
                        invertido[i] = par.Value < 0;
                        mayorDesplazamiento[i] = distancia;
                        ejes[i] = controles[par.Key];
                    }
                }
                ejeX = ejes[0];
                ejeY = ejes[1];
                // Capture fails when no control changed between Touch and X, or between X and Y.
                resultado = ejeX != null && ejeY != null;

                if (resultado) {
                    // The range of each axis is built from its samples in all four steps, the Idle
                    // step included.
                    foreach (PageState pagina in m_MAP_UI.Values) {
                        foreach (MidiSample muestra in pagina.Samples) {
                            Core.Modelo.ControlMIDI[] ejesXY = new Core.Modelo.ControlMIDI[] { ejeX, ejeY };
                            for (int i = 0; i < ejesXY.Length; i++) {
                                Core.Modelo.ControlMIDI eje = ejesXY[i];
                                if (muestra.Control.Describe() == eje.Describe()) {
                                    // The first matching sample sets both ends when ValorMin has
                                    // no value yet. After that, a normal axis widens to the lowest
                                    // and highest values; for example, samples 20, 100 and 60 give
                                    // Min 20 and Max 100.
                                    if (!eje.ValorMin.HasValue) {
                                        eje.ValorMin = muestra.Value;
                                        eje.ValorMax = muestra.Value;
                                    } else if (!invertido[i]) {
                                        eje.ValorMin = Math.Min(eje.ValorMin.GetValueOrDefault(), muestra.Value);
                                        eje.ValorMax = Math.Max(eje.ValorMax.GetValueOrDefault(), muestra.Value);
                                    } else {
                                        // For a reversed axis, ValorMin holds the largest value
                                        // and ValorMax the smallest. For example, samples 100, 60
                                        // and 20 give Min 100 and Max 20.
                                        eje.ValorMin = Math.Max(eje.ValorMin.GetValueOrDefault(), muestra.Value);
                                        eje.ValorMax = Math.Min(eje.ValorMax.GetValueOrDefault(), muestra.Value);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Los tres controles deben ser del mismo dispositivo y los ejes distintos del touch
            if (resultado) {
                string dispositivo = null;
                string descripcion = null;
                // The touch is first in this array, so its device and description become the
                // reference that both axes are compared with.
                foreach (Core.Modelo.ControlMIDI ctrl in new Core.Modelo.ControlMIDI[] { touch, ejeX, ejeY }) {
                    if (dispositivo == null) {
                        dispositivo = ctrl.IdDispositivo;
                        descripcion = ctrl.Describe();
                    } else if (dispositivo != ctrl.IdDispositivo || descripcion == ctrl.Describe()) {
                        resultado = false;
                        break;
                    }
                }
            }

            // The results are replaced together, so callers see either all three controls or none.
            if (resultado) {
                _ref_CtrlTouch = touch;
                _ref_CtrlX = ejeX;
                _ref_CtrlY = ejeY;
            } else {
                _ref_CtrlTouch = null;
                _ref_CtrlX = null;
                _ref_CtrlY = null;
            }
            return resultado;
        }

        /// <summary>
        /// Used only for the fixed pad mapping. The true result tells the caller of ShowDialog that
        /// all three controls are set.
        /// </summary>
        private void CerrarVentana() {
            DialogResult = true;
            Close();
        }

        /// <summary>
        /// Samples and Panel are references, so copies of this struct taken from the map still
        /// change the stored list and the border's visibility.
        /// </summary>
        private struct PageState {
            public List<MidiSample> Samples;
            public Border Panel;
            public String Caption;
        }

        /// <summary>
        /// Value is the raw message value, and it is the only number used for shifts and ranges.
        /// </summary>
        private struct MidiSample {
            public Core.Modelo.Control Control;
            public int Value;
        }

    }

}
