/*
 * Edits the MIDI or keyboard binding of one parameter in a dialog. When the window loads, it fills
 * the device, note and key lists and copies the parameter's current control into the fields. It
 * may then lock the type and device when the parameter sits inside a ControllerSelector, and
 * finally decides which fields are shown. Radio-button clicks re-run RefreshControlState, and the
 * visibilities it sets steer both ValidaCampos and SetValoresEnControl. On accept, the fields are
 * validated and a new control object replaces Mapping.Control. The configuration's ValidateAction
 * then either approves it, closing the dialog with a true result, or the previous control is put
 * back.
 */
using Core.Modelo;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace App.Midi
{
    /// <summary>
    /// Interaction logic for MidiMappingWindow.xaml
    /// </summary>
    public partial class MidiMappingWindow : Window
    {
        #region Variables

        /// <summary>
        /// Supplies the input devices for the combo and the ValidateAction check run on accept.
        /// </summary>
        private Configuracion _cOConfiguracion;
        /// <summary>
        /// The parameter whose Mapping.Control is read to fill the fields and replaced on accept;
        /// its Mapping.Accion also decides which message types stay enabled.
        /// </summary>
        private ControlBase _cOParametro;
        private bool _cPActualiza = false;
        /// <summary>
        /// MIDI controllers from the configuration, ordered by name; the combo's items are these
        /// same objects, so SelectedItem assignments must pass instances found in the
        /// configuration.
        /// </summary>
        private List<DispositivoEntrada> _cPListadoControladoresEntrada;
        /// <summary>
        /// Read only by ActualizaListado during Loaded, so a caller must set it before the window
        /// is shown for it to take effect.
        /// </summary>
        private ConfigurationTreeView.MappedViewMode _cPModoVisualizacionMapeados;

        #endregion Variables

        #region Init

        /// <summary>
        /// Only builds the XAML; no configuration, parameter or Loaded handler is set, so the
        /// fields are never filled through this constructor alone.
        /// </summary>
        public MidiMappingWindow() : base()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Stores the inputs and defers all field setup to Loaded, which is why properties set
        /// between construction and showing are still honoured.
        /// </summary>
        public MidiMappingWindow(Window inOwner, Configuracion inConfiguracion, ControlBase inParametro) : this()
        {
            WindowLinkHelpers.LinkOwnedWindow(this, inOwner);
            _cOConfiguracion = inConfiguracion;
            _cOParametro = inParametro;

            this.Loaded += this.VCrearControles_Loaded;
        }

        #endregion Init

        #region Proiedades

        public ConfigurationTreeView.MappedViewMode ModoVisualizacionMapeados
        {
            get
            {
                return _cPModoVisualizacionMapeados;
            }
            set
            {
                _cPModoVisualizacionMapeados = value;
            }
        }

        #endregion Proiedades

        #region Metodos Privados

        /// <summary>
        /// Runs once on load and does the setup in dependent order: items sources first, so the
        /// later SelectedItem assignments can match an item; then the current binding; then the
        /// ControllerSelector locks, which may override the radios just set; then visibilities from
        /// the final radio state; then the labels.
        /// </summary>
        private void VCrearControles_Loaded(object sender, RoutedEventArgs e)
        {
            // These two borders are shown only while the logging setting is on.
            var visibilidadGrillaMidi = AppRuntime.Settings.EnableLogging ? Visibility.Visible : Visibility.Collapsed;

            this.selectionHeaderBorder.Visibility = visibilidadGrillaMidi;
            this.controlTypeBorder.Visibility = visibilidadGrillaMidi;

            // OfType keeps only MIDI controllers, so keyboard or other devices never appear in the
            // combo.
            _cPListadoControladoresEntrada = _cOConfiguracion.DispositivosEntrada.OfType<ControladorMIDI>().OrderBy((cE) => cE.Nombre).ToList<DispositivoEntrada>();

            deviceComboBox.ItemsSource = _cPListadoControladoresEntrada;
            // Attached before ActualizaPantalla, so selecting the stored device below already
            // triggers ActualizaSegunTipoMensaje.
            deviceComboBox.SelectionChanged += new SelectionChangedEventHandler(this.cboDispositivosMidiEnt_SelectionChanged);

            this.keyboardRadioButton.Click += this.rbTipoControl_Click;
            this.midiRadioButton.Click += this.rbTipoControl_Click;

            List<int> lisValores = new List<int>();
            // Both bounds are inclusive, so the first and last MIDI values are both selectable.
            for (int i = CONSTANTE_MIDI.VALOR_MINIMO; i <= CONSTANTE_MIDI.VALOR_MAXIMO; i = i + 1)
            {
                lisValores.Add(i);
            }
            noteComboBox.ItemsSource = lisValores;

            List<string> _cLista = new List<string>();

            // Keys listed by KeyboardHook.IgnoredKeys are left out, so a stored key from that set
            // finds no match in the combo when the binding is loaded.
            foreach (Key _cKey in Enum.GetValues(typeof(Key)))
            {
                if (!KeyboardHook.IgnoredKeys.Contains(_cKey))
                {
                    _cLista.Add(_cKey.ToString());
                }
            }
            // Sorting by name makes the combo alphabetical rather than ordered by enum value; the
            // strings are turned back into keys with Enum.Parse on accept.
            _cLista.Sort();
            keyComboBox.ItemsSource = _cLista;

            this.noteOnRadioButton.Click += this.rbTipoControlCaptura_Click;
            this.controlChangeRadioButton.Click += this.rbTipoControlCaptura_Click;
            this.noteOffRadioButton.Click += this.rbTipoControlCaptura_Click;

            // Fills fields from the existing binding before the locks are applied, so
            // ActualizaListado has the final say on type and device.
            ActualizaPantalla();
            ActualizaListado();
            ActualizaSegunTipoMensaje();
            // Must follow both calls above, since those set the radio buttons that visibility is
            // computed from.
            RefreshControlState();

            // Keeps the labels in step with later language changes; ActualizaLiterales below sets
            // them the first time.
            Translator.LanguageChanged += new LanguageChangedHandler(this.AlCambiarLiterales);

            ActualizaLiterales();
        }

        /// <summary>
        /// Builds a fresh control object from the fields and assigns it to Mapping.Control,
        /// replacing the old one rather than editing it; btnAceptar relies on this to restore the
        /// previous object if validation by the configuration fails.
        /// </summary>
        private void SetValoresEnControl()
        {
            ControlMIDI _cCMidi = null;
            ControlTeclado _cCTeclado = null;

            // If neither type is checked, nothing is assigned, but ValidaCampos already rejects
            // that case.
            if (this.midiRadioButton.IsChecked == true)
            {
                _cCMidi = new ControlMIDI();
            }
            else if (this.keyboardRadioButton.IsChecked == true)
            {
                _cCTeclado = new ControlTeclado();
            }

            if (_cCMidi != null)
            {
                // The cast succeeds because the combo only holds ControladorMIDI items and
                // ValidaCampos required a selection.
                _cCMidi.IdDispositivo = ((ControladorMIDI)this.deviceComboBox.SelectedItem).Id;
                // A disabled note combo, as when note-on is chosen, stores no note number.
                _cCMidi.Direccion = (!this.noteComboBox.IsEnabled) ? null : new Nullable<int>(Convert.ToInt32(this.noteComboBox.SelectedValue));
                if (this.noteOnRadioButton.IsChecked == true)
                {
                    _cCMidi.TipoMensajeMIDI = TiposMensajesMIDIEnum.NoteOnOff;
                }
                else if (this.noteOffRadioButton.IsChecked == true)
                {
                    _cCMidi.TipoMensajeMIDI = TiposMensajesMIDIEnum.NoteOff;
                }
                else if (this.controlChangeRadioButton.IsChecked == true)
                {
                    _cCMidi.TipoMensajeMIDI = TiposMensajesMIDIEnum.ControlChange;
                }
                // A hidden value border leaves the matching property null; a visible one is parsed
                // with int.Parse, so this relies on ValidaCampos having rejected empty and
                // non-numeric fields first.
                _cCMidi.Canal = (this.firstValueBorder.Visibility != Visibility.Visible) ? null : new Nullable<int>(int.Parse(this.firstValueTextBox.Text));
                _cCMidi.ValorMin = (this.secondValueBorder.Visibility != Visibility.Visible) ? null : new Nullable<int>(int.Parse(this.secondValueTextBox.Text));
                _cCMidi.ValorMax = (this.thirdValueBorder.Visibility != Visibility.Visible) ? null : new Nullable<int>(int.Parse(this.thirdValueTextBox.Text));
                // For control change, the typed range is discarded and fixed table values are
                // stored instead; the range fields are hidden in that mode anyway.
                if (_cCMidi.TipoMensajeMIDI == TiposMensajesMIDIEnum.ControlChange)
                {
                    _cCMidi.ValorMin = ConstantTable.Get(24796);
                    _cCMidi.ValorMax = ConstantTable.Get(24800);
                }
                this._cOParametro.Mapping.Control = _cCMidi;
                return;
            }
            if (_cCTeclado != null)
            {
                // The key name shown in the combo is parsed back into the Key value.
                _cCTeclado.Tecla = (Key)Enum.Parse(typeof(Key), this.keyComboBox.SelectedValue.ToString());
                _cCTeclado.Alt = this.altCheckBox.IsChecked == true;
                _cCTeclado.Shift = this.shiftCheckBox.IsChecked == true;
                _cCTeclado.Control = this.ctrlCheckBox.IsChecked == true;
                this._cOParametro.Mapping.Control = _cCTeclado;
            }
        }

        /// <summary>
        /// Checks run in order and each is skipped once an error is found, so only the first
        /// problem is shown; returns true only when no message was raised.
        /// </summary>
        private bool ValidaCampos()
        {
            string _cError = null;

            // Neither binding type chosen is the first error checked.
            if (this.keyboardRadioButton.IsChecked != true && this.midiRadioButton.IsChecked != true)
            {
                _cError = AppRuntime.Translator.Labels[ConstantTable.Get(25012)];
            }

            if (_cError == null && this.keyboardRadioButton.IsChecked == true)
            {
                if (this.keyComboBox.SelectedIndex < 0)
                {
                    _cError = AppRuntime.Translator.Labels[ConstantTable.Get(25020)];
                }
            }

            if (_cError == null && this.midiRadioButton.IsChecked == true)
            {
                string _cPrimerValor = this.firstValueTextBox.Text.Trim();
                string _cSegundoValor = this.secondValueTextBox.Text.Trim();
                string _cTercerValor = this.thirdValueTextBox.Text.Trim();
                bool _cSegundoVisible = this.secondValueBorder.Visibility == Visibility.Visible;

                // A MIDI binding needs a device before any value is looked at.
                if (this.deviceComboBox.SelectedIndex < 0)
                {
                    _cError = AppRuntime.Translator.Labels[ConstantTable.Get(25028)];
                }

                // The note is required only while its combo is enabled, mirroring
                // SetValoresEnControl storing null otherwise.
                if (_cError == null && this.noteComboBox.IsEnabled && this.noteComboBox.SelectedIndex < 0)
                {
                    _cError = AppRuntime.Translator.Labels[ConstantTable.Get(25036)];
                }

                if (_cError == null)
                {
                    if (this.noteOnRadioButton.IsChecked == true)
                    {
                        // Note-on needs the first and third values, and the second only when its
                        // border is visible, each a whole number.
                        if (!int.TryParse(_cPrimerValor, out _) || (_cSegundoVisible && !int.TryParse(_cSegundoValor, out _)) || !int.TryParse(_cTercerValor, out _))
                        {
                            _cError = _cSegundoVisible ? AppRuntime.Translator.Labels[ConstantTable.Get(25040)] : AppRuntime.Translator.Labels[ConstantTable.Get(25044)];
                        }
                        else if (_cSegundoVisible && int.Parse(_cSegundoValor) >= int.Parse(_cTercerValor))
                        {
                            // Reached only when all values parse; the minimum must be strictly
                            // below the maximum, so 10 and 5, or 5 and 5, are both rejected.
                            _cError = AppRuntime.Translator.Labels[ConstantTable.Get(25048)];
                        }
                    }
                    else if (this.noteOffRadioButton.IsChecked == true)
                    {
                        // Note-off does not check the first value, whose border
                        // RefreshControlState hides for note-off.
                        if ((_cSegundoVisible && !int.TryParse(_cSegundoValor, out _)) || !int.TryParse(_cTercerValor, out _))
                        {
                            _cError = _cSegundoVisible ? AppRuntime.Translator.Labels[ConstantTable.Get(25052)] : AppRuntime.Translator.Labels[ConstantTable.Get(25056)];
                        }
                        else if (_cSegundoVisible && int.Parse(_cSegundoValor) >= int.Parse(_cTercerValor))
                        {
                            _cError = AppRuntime.Translator.Labels[ConstantTable.Get(25060)];
                        }
                    }
                    else if (this.controlChangeRadioButton.IsChecked == true && !int.TryParse(_cPrimerValor, out _))
                    {
                        // Control change needs only the first value, as its range comes from the
                        // table in SetValoresEnControl.
                        _cError = AppRuntime.Translator.Labels[ConstantTable.Get(25064)];
                    }
                }
            }

            if (_cError != null)
            {
                MessageDisplayer.Show(this, _cError);
            }
            return _cError == null;
        }

        /// <summary>
        /// Invalid fields leave the dialog open with the binding untouched; only a binding accepted
        /// by ValidateAction sets DialogResult to true.
        /// </summary>
        private void btnAceptar_Click(object sender, RoutedEventArgs e)
        {
            if (ValidaCampos())
            {
                // Kept so the parameter can be restored if the configuration rejects the new
                // binding.
                Core.Modelo.Control _cControlAnterior = this._cOParametro.Mapping.Control;
                SetValoresEnControl();

                string _cIdControlador;
                string _cNomControlador;
                Core.TipoResultadosProceso _cTipoAtajo;

                // The binding is written into the parameter before ValidateAction runs, so a
                // rejected binding is taken back and the parameter keeps its earlier control.
                if (!_cOConfiguracion.ValidateAction(this._cOParametro.Mapping.Accion, this._cOParametro.Mapping.Control, out _cIdControlador, out _cNomControlador, out _cTipoAtajo))
                {
                    this._cOParametro.Mapping.Control = _cControlAnterior;
                    // The controller-name output of ValidateAction is what gets shown to the user
                    // as the rejection message.
                    MessageDisplayer.Show(this, _cNomControlador);
                    return;
                }

                this.DialogResult = true;

                this.Close();
            }
        }

        /// <summary>
        /// Switching between MIDI and keyboard only changes which fields are visible; values typed
        /// in the hidden fields are kept.
        /// </summary>
        private void rbTipoControl_Click(object sender, RoutedEventArgs e)
        {
            this.RefreshControlState();
        }
        /// <summary>
        /// Changing the message type re-runs the same visibility logic, since channel, note and
        /// range fields depend on it.
        /// </summary>
        private void rbTipoControlCaptura_Click(object sender, RoutedEventArgs e)
        {
            this.RefreshControlState();
        }

        /// <summary>
        /// Locks the type and device when the parameter is hosted in a ControllerSelector and its
        /// control is not OSC.
        /// </summary>
        private void ActualizaListado()
        {
            // Searches the visual tree upward from the parameter; if no ControllerSelector is
            // found, nothing is locked.
            ControllerSelector _cSelector = VisualTreeExtensions.FindAncestor<ControllerSelector>(_cOParametro);

            // An action listed by the OSC server gets its MIDI or keyboard control on another
            // device, so the device and the type stay free for it.
            if (_cSelector != null && !(_cOParametro.Mapping.Control is ControlOSC))
            {
                // && binds tighter than ||, so this reads as Controllers, or Actions with an
                // existing control; Controllers mode locks even an unbound parameter.
                if (this.ModoVisualizacionMapeados == ConfigurationTreeView.MappedViewMode.Controllers || this.ModoVisualizacionMapeados == ConfigurationTreeView.MappedViewMode.Actions && _cOParametro.Mapping.Control != null)
                {
                    DispositivoEntrada _cDispEntradaControl = null;
                    if (_cOParametro.Mapping.Control != null)
                    {
                        // An existing control names its own device; otherwise the selector's
                        // device is used.
                        _cDispEntradaControl = _cOConfiguracion.FindInputDevice(_cOParametro.Mapping.Control.IdDispositivo);
                    }
                    else
                    {
                        _cDispEntradaControl = _cOConfiguracion.FindInputDevice(_cSelector.IdDispositivo);
                    }

                    // Only a MIDI device can be selected in the combo; a keyboard device leaves
                    // the combo unchanged.
                    ControladorMIDI _cCMidiControl = _cDispEntradaControl as ControladorMIDI;
                    if (_cCMidiControl != null)
                    {
                        deviceComboBox.SelectedItem = _cCMidiControl;
                    }
                    // A device that is neither MIDI nor keyboard, or is not found, leaves both
                    // radios unchecked and disabled.
                    midiRadioButton.IsChecked = (_cDispEntradaControl is ControladorMIDI);
                    keyboardRadioButton.IsChecked = (_cDispEntradaControl is Teclado);
                    midiRadioButton.IsEnabled = false;
                    keyboardRadioButton.IsEnabled = false;
                    deviceComboBox.IsEnabled = false;
                }
            }
        }

        /// <summary>
        /// Copies the current binding into the fields; with no MIDI or keyboard control, only the
        /// radios are set and the remaining fields keep their defaults.
        /// </summary>
        private void ActualizaPantalla()
        {
            try
            {
                // The flag is raised for the duration of the copy and lowered in finally even if
                // an assignment throws.
                this._cPActualiza = true;
                // At most one of these casts succeeds; an OSC or null control yields neither.
                ControlMIDI _cCMidi = this._cOParametro.Mapping.Control as ControlMIDI;
                ControlTeclado _cCTeclado = this._cOParametro.Mapping.Control as ControlTeclado;

                // MIDI stays the default type unless the binding is a keyboard one, as the type
                // choice is hidden without keyboard support.
                midiRadioButton.IsChecked = (_cCTeclado == null);
                keyboardRadioButton.IsChecked = (_cCTeclado != null);

                if (_cCMidi != null)
                {
                    deviceComboBox.SelectedItem = _cOConfiguracion.FindInputDevice(_cCMidi.IdDispositivo) as ControladorMIDI;
                    // SelectedItem is matched against the boxed int items 0..127; a null Direccion
                    // leaves no note selected.
                    noteComboBox.SelectedItem = _cCMidi.Direccion;
                    noteOnRadioButton.IsChecked = (_cCMidi.TipoMensajeMIDI == TiposMensajesMIDIEnum.NoteOnOff);
                    noteOffRadioButton.IsChecked = (_cCMidi.TipoMensajeMIDI == TiposMensajesMIDIEnum.NoteOff);
                    controlChangeRadioButton.IsChecked = (_cCMidi.TipoMensajeMIDI == TiposMensajesMIDIEnum.ControlChange);
                    // Unset channel and range values show table defaults instead of empty text, so
                    // they pass validation untouched.
                    firstValueTextBox.Text = _cCMidi.Canal.GetValueOrDefault(ConstantTable.Get(24764)).ToString();
                    secondValueTextBox.Text = _cCMidi.ValorMin.GetValueOrDefault(ConstantTable.Get(24768)).ToString();
                    thirdValueTextBox.Text = _cCMidi.ValorMax.GetValueOrDefault(ConstantTable.Get(24772)).ToString();

                    return;
                }
                if (_cCTeclado != null)
                {
                    // Selection is by key name, matching the strings put in the combo on load.
                    keyComboBox.SelectedItem = _cCTeclado.Tecla.ToString();
                    altCheckBox.IsChecked = _cCTeclado.Alt;
                    shiftCheckBox.IsChecked = _cCTeclado.Shift;
                    ctrlCheckBox.IsChecked = _cCTeclado.Control;
                }
            }
            finally
            {
                this._cPActualiza = false;
            }
        }

        /// <summary>
        /// Runs on every device change, although the outcome depends only on the parameter's
        /// action.
        /// </summary>
        private void cboDispositivosMidiEnt_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ActualizaSegunTipoMensaje();
        }

        /// <summary>
        /// Only ever disables the radios, never re-enables them, so a type once disabled stays so
        /// for the window's life.
        /// </summary>
        private void ActualizaSegunTipoMensaje()
        {
            if (!this._cOParametro.Mapping.Accion.SoportaCambioControl())
            {
                controlChangeRadioButton.IsEnabled = false;
            }
            if (!this._cOParametro.Mapping.Accion.SoportaNotaOff())
            {
                noteOffRadioButton.IsEnabled = false;
            }
        }

        /// <summary>
        /// Shows either the MIDI or the keyboard fields, after the binding type, and only the
        /// value fields the chosen message type uses. Hidden fields are neither validated nor
        /// stored.
        /// </summary>
        private void RefreshControlState()
        {
            // Both lists of borders read the radios directly, so when neither is checked every
            // MIDI and keyboard field is collapsed.
            bool esMidi = this.midiRadioButton.IsChecked == true;
            Visibility visibilidadMidi = esMidi ? Visibility.Visible : Visibility.Collapsed;
            Visibility visibilidadTeclado = this.keyboardRadioButton.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;

            this.deviceBorder.Visibility = visibilidadMidi;
            this.deviceHeaderBorder.Visibility = visibilidadMidi;
            this.noteBorder.Visibility = visibilidadMidi;
            this.noteHeaderBorder.Visibility = visibilidadMidi;
            this.messageTypeBorder.Visibility = visibilidadMidi;
            this.messageTypeHeaderBorder.Visibility = visibilidadMidi;

            this.keyboardLockBorder.Visibility = visibilidadTeclado;
            this.keyBorder.Visibility = visibilidadTeclado;
            this.keyHeaderBorder.Visibility = visibilidadTeclado;
            this.altCheckBox.Visibility = visibilidadTeclado;
            this.shiftCheckBox.Visibility = visibilidadTeclado;
            this.ctrlCheckBox.Visibility = visibilidadTeclado;

            // A signal carries no note number and a note needs no channel; control change takes
            // its range from the table, so only its channel is asked for.
            this.noteComboBox.IsEnabled = this.noteOnRadioButton.IsChecked != true;
            // Channel fields show for MIDI unless note-off is chosen; for example, MIDI with
            // control change shows the channel but hides the range.
            Visibility visibilidadCanal = esMidi && this.noteOffRadioButton.IsChecked != true ? Visibility.Visible : Visibility.Collapsed;
            // Range fields show for MIDI unless control change is chosen, matching the fixed range
            // stored for it.
            Visibility visibilidadRango = esMidi && this.controlChangeRadioButton.IsChecked != true ? Visibility.Visible : Visibility.Collapsed;
            this.firstValueBorder.Visibility = visibilidadCanal;
            this.firstValueTextBorder.Visibility = visibilidadCanal;
            this.secondValueBorder.Visibility = visibilidadRango;
            this.secondValueTextBorder.Visibility = visibilidadRango;
            this.thirdValueBorder.Visibility = visibilidadRango;
            this.thirdValueTextBorder.Visibility = visibilidadRango;
            this.valueRangeBorder.Visibility = visibilidadRango;
        }

        /// <summary>
        /// Fires on each language change for as long as the window stays subscribed.
        /// </summary>
        private void AlCambiarLiterales(object sender, LanguageChangedEventArgs e)
        {
            ActualizaLiterales();
        }

        /// <summary>
        /// Reads every label from the translator at call time, so calling it again after a language
        /// change relabels the whole window.
        /// </summary>
        private void ActualizaLiterales()
        {
            this.Title = AppRuntime.Translator.Labels[ConstantTable.Get(24680)];
            selectionHeaderLabel.Content = AppRuntime.Translator.Labels[ConstantTable.Get(24684)];
            midiRadioButton.Content = AppRuntime.Translator.Labels[ConstantTable.Get(24688)];
            keyboardRadioButton.Content = AppRuntime.Translator.Labels[ConstantTable.Get(24692)];
            keyboardLockLabel.Content = AppRuntime.Translator.Labels[ConstantTable.Get(24696)];
            deviceHeaderLabel.Content = AppRuntime.Translator.Labels[ConstantTable.Get(24700)];
            noteHeaderLabel.Content = AppRuntime.Translator.Labels[ConstantTable.Get(24704)];
            noteOnRadioButton.Content = AppRuntime.Translator.Labels[ConstantTable.Get(24708)];
            noteOffRadioButton.Content = AppRuntime.Translator.Labels[ConstantTable.Get(24712)];
            controlChangeRadioButton.Content = AppRuntime.Translator.Labels[ConstantTable.Get(24716)];
            messageTypeLabel.Content = AppRuntime.Translator.Labels[ConstantTable.Get(24720)];
            firstValueLabel.Content = AppRuntime.Translator.Labels[ConstantTable.Get(24724)];
            secondValueLabel.Content = AppRuntime.Translator.Labels[ConstantTable.Get(24728)];
            thirdValueLabel.Content = AppRuntime.Translator.Labels[ConstantTable.Get(24732)];
            valueRangeLabel.Content = AppRuntime.Translator.Labels[ConstantTable.Get(24736)];
            learnButton.Content = AppRuntime.Translator.Labels[ConstantTable.Get(24740)];
            cancelButton.Content = AppRuntime.Translator.Labels[ConstantTable.Get(24744)];
        }

        #endregion Metodos Privados
    }
}
