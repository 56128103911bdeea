/*
 * Drives a WPF XY pad that ties three mapped MIDI controls to a two-axis slider: one channel sets
 * the horizontal position, one sets the vertical position, and one acts as a touch switch.
 * Configure must run first, because it builds the three channel mappings from the settings actions
 * and fills the channel list that selection lookup reads. On load the view finds its enclosing
 * configuration tree and follows that tree's mode. In design mode the learn button opens a dialog
 * that assigns all three controls at once. In playback mode, incoming control changes are matched
 * by their description and marshalled to the UI thread to move or reset the slider.
 */
using Core.Modelo;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace App.Midi
{
    /// <summary>
    /// Lógica interna para XYPadView.xaml
    /// </summary>
    public partial class XYPadView : UserControl
    {

        /// <summary>
        /// Raised in pairs by the learn and refresh buttons: first with a control id, then with
        /// null. Each event carries this control's Name.
        /// </summary>
        public event EventHandler<SelectionArgs> SelectionChanged;

        private ConfigurationTreeView _ArbolConfiguracion;
        private Configuracion _Configuracion;
        /// <summary>
        /// Keys into the settings action table, stored by Configure and read only there.
        /// </summary>
        string IdControle;
        string IdControleX;
        string IdControleY;

        private InputManager _DispositivoMIDIEntrada_Controle;

        /// <summary>
        /// Holds the three channels in primary, secondary, tertiary order; ResolveSelectedId falls
        /// back through them in that order.
        /// </summary>
        private List<ControlBase> _Controles;

        public InputManager DispositivosEntrada
        {
            // Unsubscribing from the previous device before switching keeps a replaced device from
            // still calling into this view, and Window_Closed later removes the subscription on
            // the current one.
            set
            {
                if (_DispositivoMIDIEntrada_Controle != null)
                {
                    _DispositivoMIDIEntrada_Controle.ControlChanged -= _DispositivoMIDIEntrada_Controle_EventHandlerControle;
                }
                _DispositivoMIDIEntrada_Controle = value;
                if (_DispositivoMIDIEntrada_Controle != null)
                {
                    _DispositivoMIDIEntrada_Controle.ControlChanged += _DispositivoMIDIEntrada_Controle_EventHandlerControle;
                }
            }
        }

        public List<ControlBase> Controles
        {
            get
            {
                return _Controles;
            }
            set
            {
                _Controles = value;
            }
        }

        public Configuracion Configuracion
        {
            get
            {
                return _Configuracion;
            }
            set
            {
                _Configuracion = value;
            }
        }

        public XYPadView()
        {
            InitializeComponent();
            // The designer stops here, so it never reads runtime translations and never hooks
            // Loaded.
            if (DesignerProperties.GetIsInDesignMode(this))
            {
                return;
            }
            ApplyTexts();
            Loaded += XYPadView_Loaded;
        }

        public void Configure(string aIdControle, string aIdControleX, string aIdControleY)
        {
            IdControle = aIdControle;
            IdControleX = aIdControleX;
            IdControleY = aIdControleY;

            // Each call replaces the channel list, so calling Configure again rebuilds the three
            // mappings rather than appending to them.
            _Controles = new List<ControlBase>();
            SettingsStore settings = AppRuntime.Settings;

            primaryChannel.Mapping = new ChannelMapping(settings.Actions[IdControle], null);
            _Controles.Add(primaryChannel);
            secondaryChannel.Mapping = new ChannelMapping(settings.Actions[IdControleX], null);
            _Controles.Add(secondaryChannel);
            tertiaryChannel.Mapping = new ChannelMapping(settings.Actions[IdControleY], null);
            _Controles.Add(tertiaryChannel);
        }

        private void ApplyTexts()
        {
            applyButton.ToolTip = AppRuntime.Translator.GetString("MixerView.Learn");
            refreshButton.ToolTip = AppRuntime.Translator.GetString("MixerView.Refresh");
        }

        private void XYPadView_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire more than once for the same control; the null check keeps the tree
            // and window handlers from being attached twice.
            if (_ArbolConfiguracion == null)
            {
                _ArbolConfiguracion = VisualTreeExtensions.FindAncestor<ConfigurationTreeView>(this);
                _ArbolConfiguracion.ModeChanged += ArbolConfiguracion_ModeChanged;
                Window.GetWindow(this).Closed += Window_Closed;
            }
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            if (_ArbolConfiguracion != null)
            {
                _ArbolConfiguracion.ModeChanged -= ArbolConfiguracion_ModeChanged;
            }
            if (_DispositivoMIDIEntrada_Controle != null)
            {
                _DispositivoMIDIEntrada_Controle.ControlChanged -= _DispositivoMIDIEntrada_Controle_EventHandlerControle;
            }
        }

        private void ArbolConfiguracion_ModeChanged(object sender, EventArgs e)
        {
            // Playback shows the status panel, and design mode alone allows learning, so the two
            // controls never depend on the same mode value.
            statusPanel.Visibility = _ArbolConfiguracion.Modo == EditorMode.MODO_REPRODUCCION ? Visibility.Visible : Visibility.Collapsed;
            applyButton.IsEnabled = _ArbolConfiguracion.Modo == EditorMode.MODO_DISENIO;
        }

        /// <summary>
        /// Every channel whose control description equals the id is highlighted, and several can
        /// match. Each match also takes focus, so when all three match, the tertiary channel ends
        /// up focused. Unmapped channels yield null and never match a non-null id.
        /// </summary>
        private void HighlightMatchingChannels(string id)
        {
            if (primaryChannel.Mapping.Control?.Describe() == id)
            {
                primaryChannel.SetHighlight(true);
                primaryChannel.Focus();
            }
            if (secondaryChannel.Mapping.Control?.Describe() == id)
            {
                secondaryChannel.SetHighlight(true);
                secondaryChannel.Focus();
            }
            if (tertiaryChannel.Mapping.Control?.Describe() == id)
            {
                tertiaryChannel.SetHighlight(true);
                tertiaryChannel.Focus();
            }
        }

        private void ApplyButton_Click(object sender, RoutedEventArgs e)
        {
            MidiLearnWindow ventana = new MidiLearnWindow(Window.GetWindow(this), _DispositivoMIDIEntrada_Controle);
            // The tree selection is cleared before the dialog opens. Only a true dialog result
            // applies the learned controls; cancel leaves the current mappings unchanged.
            _ArbolConfiguracion.Select(null, false);
            if (ventana.ShowDialog() == true)
            {
                string id = ventana.CtrlTouch.Describe();
                OnSelectionChanged(id);
                // The touch control goes to tertiaryChannel, X to primaryChannel and Y to
                // secondaryChannel, which is the same split the playback handler and the indicator
                // methods rely on.
                tertiaryChannel.Mapping.Control = ventana.CtrlTouch;
                primaryChannel.Mapping.Control = ventana.CtrlX;
                secondaryChannel.Mapping.Control = ventana.CtrlY;
                OnSelectionChanged(null);
            }
        }

        private void RefreshButton_Click(object sender, RoutedEventArgs e)
        {
            string id = ResolveSelectedId();
            // When ResolveSelectedId finds nothing, no event is raised and nothing is highlighted.
            if (id != null)
            {
                OnSelectionChanged(id);
                HighlightMatchingChannels(id);
                OnSelectionChanged(null);
            }
        }

        /// <summary>
        /// Picks the control id that refresh should highlight. A selected tree item that is one of
        /// this pad's mapped channels wins. If the tree's selected id belongs to none of the three
        /// mappings, the first mapped channel in list order is used instead. Otherwise, and also
        /// when no channel is mapped, the tree's id is returned as is, which may be null. The
        /// method reads _Controles, so Configure must have run.
        /// </summary>
        private string ResolveSelectedId()
        {
            string id = _ArbolConfiguracion.SelectedId;
            ControlBase seleccionado = _ArbolConfiguracion.SelectedItem;
            if (_Controles.Contains(seleccionado) && seleccionado.Mapping.Control != null)
            {
                return seleccionado.Mapping.Control.Describe();
            }
            if (primaryChannel.Mapping.Control?.Describe() != id
                && secondaryChannel.Mapping.Control?.Describe() != id
                && tertiaryChannel.Mapping.Control?.Describe() != id)
            {
                foreach (ControlBase control in _Controles)
                {
                    if (control.Mapping.Control != null)
                    {
                        return control.Mapping.Control.Describe();
                    }
                }
            }
            return id;
        }

        protected virtual void OnSelectionChanged(string id)
        {
            // The handler is copied to a local, so a subscriber leaving between the null check and
            // the call cannot turn the invocation into a null call.
            EventHandler<SelectionArgs> handler = SelectionChanged;
            if (handler == null)
            {
                return;
            }
            handler(this, new SelectionArgs(id, Name));
        }

        private void _DispositivoMIDIEntrada_Controle_EventHandlerControle(object sender, InputDevice.ControlChangedEventArgs e)
        {
            // Outside playback mode, incoming control changes are ignored entirely.
            if (_ArbolConfiguracion.Modo == EditorMode.MODO_REPRODUCCION)
            {
                string id = e.Control.Describe();
                // The touch channel is checked first, then X, then Y, and each branch returns. A
                // control mapped to more than one channel therefore only triggers the first match.
                // Dispatcher.Invoke blocks the device's calling thread until the UI update
                // finishes.
                if (id == tertiaryChannel.Mapping.Control?.Describe())
                {
                    Application.Current.Dispatcher.Invoke(new Action(() => ApplyTouch(e)));
                    return;
                }
                if (id == primaryChannel.Mapping.Control?.Describe())
                {
                    Application.Current.Dispatcher.Invoke(new Action(() => SetIndicatorX(e)));
                    return;
                }
                if (id == secondaryChannel.Mapping.Control?.Describe())
                {
                    Application.Current.Dispatcher.Invoke(new Action(() => SetIndicatorY(e)));
                }
            }
        }

        private void ApplyTouch(InputDevice.ControlChangedEventArgs e)
        {
            // A touch value at the control's maximum only refreshes the slider. Any other value
            // clears both axis values and returns the slider to its reset position.
            if (tertiaryChannel.Mapping.Control.MatchesMaxValue(e.Valor))
            {
                slider.RefreshState();
                return;
            }
            primaryChannel.Valor = null;
            secondaryChannel.Valor = null;
            slider.ResetPosition();
        }

        private void SetIndicatorX(InputDevice.ControlChangedEventArgs e)
        {
            ControlMIDI Controle = primaryChannel.Mapping.Control as ControlMIDI;
            float valor = e.Valor;
            // A control whose ValorMax equals its ValorMin (both unset too) has no range to place
            // the value in, so the indicator stays. Example: with ValorMin 0, ValorMax 127 and
            // value 64, Percentual is about 0.504; with ActualWidth 300 the position is
            // 0.504 * 278, which rounds to 140.
            if (Controle.ValorMax.GetValueOrDefault() == Controle.ValorMin.GetValueOrDefault())
            {
                return;
            }
            // Values outside the minimum-to-maximum range are not clamped, so Percentual can drop
            // below 0 or rise above 1 and place the indicator past the track ends.
            float Percentual = (valor - Controle.ValorMin.GetValueOrDefault())
                /
                (Controle.ValorMax.GetValueOrDefault() - Controle.ValorMin.GetValueOrDefault());
            // Convert.ToInt32 rounds to the nearest integer, and exact halves round to even.
            slider.PositionX = Convert.ToInt32(Percentual * (slider.ActualWidth - 22));
        }

        private void SetIndicatorY(InputDevice.ControlChangedEventArgs e)
        {
            ControlMIDI Controle = secondaryChannel.Mapping.Control as ControlMIDI;
            float valor = e.Valor;
            // The same degenerate-range guard as the X axis applies, and it avoids dividing by
            // zero.
            if (Controle.ValorMax.GetValueOrDefault() == Controle.ValorMin.GetValueOrDefault())
            {
                return;
            }
            float Percentual = (valor - Controle.ValorMin.GetValueOrDefault())
                /
                (Controle.ValorMax.GetValueOrDefault() - Controle.ValorMin.GetValueOrDefault());
            // The sign is negated, so a rising value moves the indicator up. Example: with
            // Percentual 0.5 and ActualHeight 200, PositionY is -89.
            slider.PositionY = Convert.ToInt32(-Percentual * (slider.ActualHeight - 22));
        }
    }
}
