/*
 * A WPF user control for editing one MIDI controller setup: name, output and input device,
 * controller profile, fader count, three feature checkboxes, two mode radio buttons and a colour.
 * The ControladorMIDI property moves data both ways: its setter fills the controls from a clone of
 * the given object, and its getter writes the controls back onto the held instance and returns it.
 * Picking a profile runs ApplySelectedProfile, which sets defaults, enabled states and row
 * visibility. Picking an output device preselects the input device of the same name. Validate
 * reports the first problem as a translated message, and labels are rebuilt whenever the language
 * changes.
 */
using Core.Modelo;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace App.Midi
{
    /// <summary>
    /// Interaction logic for MidiControlPanel.xaml
    /// </summary>
    public partial class MidiControlPanel : UserControl
    {
        /// <summary>
        /// Registered dependency property whose default value is read from ConstantTable once, when
        /// the type is initialized.
        /// </summary>
        public static DependencyProperty OrdenProperty = DependencyProperty.Register("Orden", typeof(int), typeof(MidiControlPanel), new PropertyMetadata(ConstantTable.GetInt(23972)));

        public int Orden
        {
            get { return (int)GetValue(OrdenProperty); }
            set { SetValue(OrdenProperty, value); }
        }

        /// <summary>
        /// The getter of ControladorMIDI reads the colour back through ColorBorder.Background and
        /// casts it to SolidColorBrush, so Color should stay a solid brush.
        /// </summary>
        public static DependencyProperty ColorProperty = DependencyProperty.Register("Color", typeof(Brush), typeof(MidiControlPanel), new PropertyMetadata(new SolidColorBrush(Colors.White)));

        public Brush Color
        {
            get { return (Brush)GetValue(ColorProperty); }
            set { SetValue(ColorProperty, value); }
        }

        /// <summary>
        /// These flags are static and shared by all panels. The constructor reads them only once,
        /// so changing them through the internal properties affects panels created later but not
        /// existing ones. Validate reads _numeroFadersVisible at call time.
        /// </summary>
        private static bool _fadersMotorizadosVisible = ConstantTable.GetInt(23960) != 0;
        private static bool _numeroFadersVisible = ConstantTable.GetInt(23964) != 0;
        private static bool _encodersVisible = ConstantTable.GetInt(23968) != 0;

        /// <summary>
        /// This is the object the getter fills and returns. It is null after ResetControls, so the
        /// next read creates a fresh instance. CopyStateTo hands the same reference to the target
        /// panel.
        /// </summary>
        private ControladorMIDI _controladorMidi;

        internal static bool FadersMotorizadosVisible { get => _fadersMotorizadosVisible; set => _fadersMotorizadosVisible = value; }
        internal static bool NumeroFadersVisible { get => _numeroFadersVisible; set => _numeroFadersVisible = value; }
        internal static bool EncodersVisible { get => _encodersVisible; set => _encodersVisible = value; }

        /// <summary>
        /// Creates a new instance of <see cref="MidiControlPanel"/> object
        /// </summary>
        public MidiControlPanel()
        {
            InitializeComponent();
            // In the designer the method returns here, so no device lists, profiles, texts or
            // event handlers are set up.
            if (DesignerProperties.GetIsInDesignMode(this)) return;

            this.SecondCheckLabelBorder.Visibility = BoolConversions.ToVisibility(_fadersMotorizadosVisible);
            this.SecondCheckBorder.Visibility = BoolConversions.ToVisibility(_fadersMotorizadosVisible);

            this.FirstCheckLabelBorder.Visibility = BoolConversions.ToVisibility(_encodersVisible);
            this.FirstCheckBorder.Visibility = BoolConversions.ToVisibility(_encodersVisible);

            this.ValueLabelBorder.Visibility = BoolConversions.ToVisibility(_numeroFadersVisible);
            this.ValueBorder.Visibility = BoolConversions.ToVisibility(_numeroFadersVisible);

            // Bindings declared in XAML resolve against this control's own properties, such as
            // Color.
            this.DataContext = this;
            this.FirstListComboBox.ItemsSource = MidiDeviceEntry.OutputDevices;
            this.SecondListComboBox.ItemsSource = MidiDeviceEntry.InputDevices;
            this.SourceComboBox.ItemsSource = ControllerProfile.Profiles;
            // This handler is attached before ResetControls, so a selection change caused by the
            // reset reaches ApplySelectedProfile, which does nothing for a null profile.
            this.SourceComboBox.SelectionChanged += SourceComboBox_SelectionChanged;
            ResetControls();
            Translator.LanguageChanged += OnStateChanged;
            SetupTexts();
            // This handler is attached after ResetControls, so clearing the output device during
            // construction does not trigger input matching.
            this.FirstListComboBox.SelectionChanged += FirstListComboBox_SelectionChanged;
        }

        /// <summary>
        /// Returns every editable control to its empty or table default state and hides or shows
        /// the mode rows by casting table integers to Visibility. Dropping _controladorMidi means a
        /// later read of ControladorMIDI builds a new object instead of overwriting the one loaded
        /// earlier.
        /// </summary>
        public void ResetControls()
        {
            this.NameTextBox.Text = string.Empty;
            this.SourceComboBox.SelectedItem = null;
            this.FirstListComboBox.SelectedItem = null;
            this.SecondListComboBox.SelectedItem = null;
            this.ValueUpDown.Value = ConstantTable.GetInt(23780);
            this.FirstCheckBox.IsChecked = ConstantTable.GetInt(23784) != 0;
            this.SecondCheckBox.IsChecked = ConstantTable.GetInt(23788) != 0;
            this.ThirdCheckBox.IsChecked = ConstantTable.GetInt(23792) != 0;
            this.FirstRadioButton.IsChecked = null;
            this.SecondRadioButton.IsChecked = null;
            this.ModeBorder.Visibility = (Visibility)ConstantTable.GetInt(23796);
            this.ModeOptionsBorder.Visibility = (Visibility)ConstantTable.GetInt(23800);

            _controladorMidi = null;
        }

        /// <summary>
        /// Copies the reference to the held ControladorMIDI, not a clone, so later reads of both
        /// panels write onto the same object. Order matters here. Setting the profile first runs
        /// the target's ApplySelectedProfile, whose defaults are then overwritten by the copied
        /// values. Setting the output device triggers input matching, which the copied input
        /// selection then replaces. Color and enabled states are not copied.
        /// </summary>
        public void CopyStateTo(MidiControlPanel target)
        {
            target.NameTextBox.Text = NameTextBox.Text;
            target.SourceComboBox.SelectedItem = SourceComboBox.SelectedItem;
            target.FirstListComboBox.SelectedItem = FirstListComboBox.SelectedItem;
            target.SecondListComboBox.SelectedItem = SecondListComboBox.SelectedItem;
            target.ValueUpDown.Value = ValueUpDown.Value;
            target.FirstCheckBox.IsChecked = FirstCheckBox.IsChecked;
            target.SecondCheckBox.IsChecked = SecondCheckBox.IsChecked;
            target.ThirdCheckBox.IsChecked = ThirdCheckBox.IsChecked;
            target.FirstRadioButton.IsChecked = FirstRadioButton.IsChecked;
            target.SecondRadioButton.IsChecked = SecondRadioButton.IsChecked;
            target._controladorMidi = _controladorMidi;
        }

        /// <summary>
        /// Reading this property needs a selected profile and both devices selected; otherwise the
        /// casts and member accesses throw a NullReferenceException. Unset checkboxes and radio
        /// buttons give false, and an empty ValueUpDown gives 0. The colour is stored in its ARGB
        /// hex text form, for example white becomes "#FFFFFFFF".
        /// </summary>
        public ControladorMIDI ControladorMIDI
        {
            get
            {
                if (_controladorMidi == null) _controladorMidi = new ControladorMIDI();
                var result = _controladorMidi;

                result.Nombre = NameTextBox.Text;
                result.NombreDispositivoSalida = ((MidiDeviceEntry)FirstListComboBox.SelectedItem).Name;
                result.NombreDispositivo = ((MidiDeviceEntry)SecondListComboBox.SelectedItem).Name;
                var profile = (ControllerProfile)SourceComboBox.SelectedItem;
                result.Modelo = profile.ModelType;
                result.TipoControladorMIDI = profile.ControllerType;
                result.KorgModoNativo = FirstRadioButton.IsChecked.GetValueOrDefault();
                result.NumeroFaders = ValueUpDown.Value.GetValueOrDefault();
                result.Encoders = FirstCheckBox.IsChecked.GetValueOrDefault();
                result.FadersMotorizados = SecondCheckBox.IsChecked.GetValueOrDefault();
                result.Color = ((SolidColorBrush)ColorBorder.Background).Color.ToString();

                // Button controllers take IgnorarCanal from a fixed value rather than the third
                // checkbox, which the profile may have hidden.
                if (profile.ControllerType == TiposControladorasMIDIEnum.Boton)
                {
                    result.IgnorarCanal = ConstantTable.GetInt(23804) != 0;
                }
                else
                {
                    result.IgnorarCanal = ThirdCheckBox.IsChecked.GetValueOrDefault();
                }

                return result;
            }
            set
            {
                // Stores the object returned by Clone rather than value itself, so later getter
                // writes go to that returned object.
                _controladorMidi = (ControladorMIDI) value.Clone();
                ControllerProfile profile = ControllerProfile.FindProfile(value.Modelo);
                // Selecting the profile runs ApplySelectedProfile, which resets the checkboxes,
                // radio buttons and fader count to profile defaults. The lines below must come
                // after it so the stored values overwrite those defaults.
                this.SourceComboBox.SelectedItem = profile;

                FirstRadioButton.IsChecked = value.KorgModoNativo;
                SecondRadioButton.IsChecked = (value.KorgModoNativo ? 1 : 0) == ConstantTable.GetInt(23808);
                NameTextBox.Text = value.Nombre;
                ValueUpDown.Value = value.NumeroFaders;

                // A device name missing from the current list gives null and clears the selection.
                // Setting the output device triggers input matching by name, and the next line
                // then applies the stored input name.
                this.FirstListComboBox.SelectedItem = MidiDeviceEntry.OutputDevices.Where(d => d.Name == value.NombreDispositivoSalida).FirstOrDefault();
                this.SecondListComboBox.SelectedItem = MidiDeviceEntry.InputDevices.Where(d => d.Name == value.NombreDispositivo).FirstOrDefault();

                FirstCheckBox.IsChecked = value.Encoders;
                SecondCheckBox.IsChecked = value.FadersMotorizados;
                ThirdCheckBox.IsChecked = value.IgnorarCanal;
                // ConvertFromString throws on a null or unparsable Color; the getter reads
                // the colour from ColorBorder, whose background is bound to Color.
                System.Windows.Media.Color c = (System.Windows.Media.Color)ColorConverter.ConvertFromString(value.Color);
                Color = new SolidColorBrush(c);
            }
        }

        /// <summary>
        /// When an output device is chosen, this selects the input device with the same name, or
        /// clears the input when none matches. A cleared output leaves the input untouched.
        /// </summary>
        private void FirstListComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            MidiDeviceEntry selectedItem = FirstListComboBox.SelectedItem as MidiDeviceEntry;
            if (selectedItem != null)
            {
                MidiDeviceEntry match = MidiDeviceEntry.InputDevices.Where(d => d.Name == selectedItem.Name).FirstOrDefault();
                SecondListComboBox.SelectedItem = match;
            }
        }

        private void OnStateChanged(object sender, LanguageChangedEventArgs args)
        {
            SetupTexts();
        }

        /// <summary>
        /// Each id is first mapped through ConstantTable to a key in the translator's label table.
        /// </summary>
        private static string Translate(int constantId)
        {
            return AppRuntime.Translator.Labels[ConstantTable.GetInt(constantId)];
        }

        private void SetupTexts()
        {
            this.NameLabel.Content = Translate(23812);
            this.FirstListLabel.Content = Translate(23816);
            this.SecondListLabel.Content = Translate(23820);
            this.SourceLabel.Content = Translate(23824);
            this.ValueLabel.Content = Translate(23828);
            this.FirstCheckLabel.Content = Translate(23832);
            this.SecondCheckLabel.Content = Translate(23836);
            this.ThirdCheckLabel.Content = Translate(23840);
            this.ColorLabel.Content = Translate(23844);
            this.StatusLabel.Content = Translate(23848);
            this.StatusTextBlock.Text = Translate(23852);
            this.ModeLabel.Content = Translate(23856);
            this.FirstRadioButton.Content = Translate(23860);
            this.SecondRadioButton.Content = Translate(23864);
        }

        private void SourceComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ApplySelectedProfile();
        }

        /// <summary>
        /// Checks run in a fixed order, and only the first failure's message is returned; null
        /// means every check passed. Each message is formatted with the control's element Name, not
        /// the text typed in NameTextBox. The radio check applies only while FirstRadioButton is
        /// visible, and the fader check only while the static fader-count flag is set.
        /// </summary>
        internal string Validate()
        {
            string retorno = null;
            if (string.IsNullOrWhiteSpace(NameTextBox.Text))
            {
                retorno = string.Format(Translate(23868), Name);
            }
            if (retorno == null)
            {
                // SelectedIndex is -1 when nothing is selected.
                if (this.SourceComboBox.SelectedIndex < ConstantTable.GetInt(23872))
                {
                    retorno = string.Format(Translate(23876), Name);
                }
            }
            if (retorno == null)
            {
                if (FirstRadioButton.IsVisible)
                {
                    // A null IsChecked is replaced by a table default before the test.
                    if (!FirstRadioButton.IsChecked.GetValueOrDefault(ConstantTable.GetInt(23880) != 0))
                    {
                        if (!SecondRadioButton.IsChecked.GetValueOrDefault(ConstantTable.GetInt(23884) != 0))
                        {
                            retorno = string.Format(Translate(23888), Name);
                        }
                    }
                }
            }
            if (retorno == null)
            {
                if (this.FirstListComboBox.SelectedIndex < ConstantTable.GetInt(23892))
                {
                    retorno = string.Format(Translate(23896), Name);
                }
            }
            if (retorno == null)
            {
                if (this.SecondListComboBox.SelectedIndex < ConstantTable.GetInt(23900))
                {
                    retorno = string.Format(Translate(23904), Name);
                }
            }
            if (retorno == null && _numeroFadersVisible)
            {
                if (ValueUpDown.Value.GetValueOrDefault(ConstantTable.GetInt(23908)) < ConstantTable.GetInt(23912))
                {
                    retorno = string.Format(Translate(23916), Name);
                }
            }
            return retorno;
        }

        /// <summary>
        /// Does nothing when the selection is cleared. The third checkbox row is shown only for
        /// soft-takeover profiles, and its value is reset on every profile change.
        /// </summary>
        private void ApplySelectedProfile()
        {
            ControllerProfile profile = (ControllerProfile)SourceComboBox.SelectedItem;
            if (profile != null)
            {
                FirstCheckBox.IsChecked = profile.Encoders;
                FirstCheckBox.IsEnabled = profile.EncodersEditable;
                SecondCheckBox.IsChecked = profile.FadersMotorizados;
                SecondCheckBox.IsEnabled = profile.FadersMotorizadosEditable;
                ThirdCheckLabelBorder.Visibility = BoolConversions.ToVisibility(profile.IsSoftTakeover);
                ThirdCheckBorder.Visibility = BoolConversions.ToVisibility(profile.IsSoftTakeover);
                ThirdCheckBox.IsChecked = ConstantTable.GetInt(23920) != 0;
                // Without a NumeroFaders default the current value is kept, so a value typed for a
                // previous profile carries over.
                if (profile.NumeroFaders.HasValue)
                {
                    ValueUpDown.Value = profile.NumeroFaders;
                }
                // The fader count can be edited only when the comparison with the table value
                // matches whether the profile supplies a fader count.
                ValueUpDown.IsEnabled = (profile.NumeroFaders.HasValue ? 1 : 0) == ConstantTable.GetInt(23924);
                ModeBorder.Visibility = BoolConversions.ToVisibility(profile.HasKorgModoNativo);
                ModeOptionsBorder.Visibility = BoolConversions.ToVisibility(profile.HasKorgModoNativo);
                FirstRadioButton.IsChecked = profile.KorgModoNativo;
                SecondRadioButton.IsChecked = (profile.KorgModoNativo ? 1 : 0) == ConstantTable.GetInt(23928);
                // The numeric model type is compared with a table value, and one of two table
                // integers is cast to Visibility for the status row.
                StatusBorder.Visibility = (Visibility)((int)profile.ModelType == ConstantTable.GetInt(23932)
                    ? ConstantTable.GetInt(23940)
                    : ConstantTable.GetInt(23936));
            }
        }

        private void Image_MouseDown_OpenConfigImage(object sender, MouseButtonEventArgs e)
        {

        }

        private void Image_MouseDown_OpenConfigColor(object sender, MouseButtonEventArgs e)
        {

        }

        private void InfoImage_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Opens a modal MessageWindow owned by the window hosting this panel; the call blocks
            // until that window closes.
            new MessageWindow(Window.GetWindow(this)).ShowDialog();
        }
    }
}
