/*
 * Lets the user edit one named input setup: up to five MIDI controller slots, an optional
 * keyboard, and an OSC server with its listen port and send targets. The dialog fills its controls
 * from a Configuracion when it loads, working on cloned OSC targets. UpdateControlStates keeps
 * slot visibility and the two OSC check boxes consistent after every count or check change. On
 * Apply, ValidateInput checks the entries, OnApplyClick compares old controllers with the panels,
 * and SaveConfiguration rebuilds the device list.
 */
namespace App.Midi
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using Core.Modelo;
    using Xceed.Wpf.Toolkit;

    /// <summary>
    /// Dialogo de configuracion de los controladores MIDI y del servidor OSC
    /// </summary>
    public partial class MidiOscSettingsWindow : System.Windows.Window
    {

        /// <summary>
        /// Null when the dialog opens for a new setup; OnLoaded replaces it with a fresh
        /// Configuracion, and OnApplyClick swaps in AppRuntime.Settings.GetConfiguration() before
        /// saving.
        /// </summary>
        private Configuracion configuration;

        /// <summary>
        /// Set only in OnLoaded when no configuration was passed. It selects the dialog title and
        /// turns off the change confirmation and warnings in OnApplyClick.
        /// </summary>
        private bool isNew;

        /// <summary>
        /// Keyboard found at load time, or null. SaveConfiguration adds this same instance back
        /// when the keyboard box stays checked, so its other settings are kept.
        /// </summary>
        private Teclado keyboard;

        /// <summary>
        /// OSC server found at load time, or null. SaveConfiguration reuses it, so only its port
        /// and targets are overwritten.
        /// </summary>
        private ServidorOSC oscServer;

        /// <summary>
        /// Working list bound to oscTargetsListView. It holds clones of the server's targets, so
        /// adding, editing or deleting here changes the server only when SaveConfiguration copies
        /// the list.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<OscSendTarget> oscTargets = new ObservableCollection<OscSendTarget>();

        /// <summary>
        /// A null configuracion means a new setup. That case and all control setup are handled in
        /// OnLoaded.
        /// </summary>
        public MidiOscSettingsWindow(Window owner, Configuracion configuracion)
        {
            InitializeComponent();
            WindowLinkHelpers.LinkOwnedWindow(this, owner);
            configuration = configuracion;
            Loaded += new System.Windows.RoutedEventHandler(OnLoaded);
        }

        public Configuracion Configuracion
        {
            get
            {
                return configuration;
            }
        }

        /// <summary>
        /// A new array is built on every read. Index i in this array, ListItemsControladoresMIDI
        /// and LabelsNombresControladoresMIDI refers to the same controller slot, so the three
        /// orders must stay aligned.
        /// </summary>
        private MidiControlPanel[] ControlesControladoresMIDI
        {
            get
            {
                return new MidiControlPanel[] {
                        controlSlot1,
                        controlSlot2,
                        controlSlot3,
                        controlSlot4,
                        controlSlot5};
            }
        }

        private System.Windows.Controls.ListBoxItem[] ListItemsControladoresMIDI
        {
            get
            {
                return new System.Windows.Controls.ListBoxItem[] {
                        controllerItem1,
                        controllerItem2,
                        controllerItem3,
                        controllerItem4,
                        controllerItem5};
            }
        }

        private System.Windows.Controls.Label[] LabelsNombresControladoresMIDI
        {
            get
            {
                return new System.Windows.Controls.Label[] {
                        controllerNameLabel1,
                        controllerNameLabel2,
                        controllerNameLabel3,
                        controllerNameLabel4,
                        controllerNameLabel5};
            }
        }

        /// <summary>
        /// The order of the steps matters. ValueChanged is hooked before LoadConfiguration, so
        /// setting the count there runs UpdateControlStates. SelectionChanged and the name
        /// TextChanged handlers are hooked afterwards, so loading does not trigger them.
        /// </summary>
        private void OnLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            channelPanel.Visibility = BoolConversions.ToVisibility(AppRuntime.Settings.EnableLogging);
            controllerNumberUpDown.Maximum = ConstantTable.Get(24228);
            controllerNumberUpDown.ValueChanged += new System.Windows.RoutedPropertyChangedEventHandler<object>(OnControllerCountChanged);
            // No configuration was passed in, so this is a new setup.
            if ((configuration == null))
            {
                isNew = true;
                configuration = new Configuracion();
            }
            LoadConfiguration();
            if (isNew)
            {
                // LoadConfiguration set the count to the empty configuration's controller count. A
                // new setup then gets the default count from ConstantTable instead.
                controllerNumberUpDown.Value = ConstantTable.Get(24236);
            }
            controllerListBox.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(OnControllerSelectionChanged);
            Translator.LanguageChanged += new LanguageChangedHandler(OnLanguageChanged);
            // Unhooks from the static Translator event on close so the closed window no longer
            // gets language updates. Removal works because a new delegate to the same method on
            // the same instance compares equal.
            Closed += delegate { Translator.LanguageChanged -= new LanguageChangedHandler(OnLanguageChanged); };
            ApplyTexts();
            controllerListBox.Focus();
            // If the index is already 0, setting it raises no SelectionChanged, so
            // ShowSelectedController is also called directly to show the first panel.
            controllerListBox.SelectedIndex = 0;
            ShowSelectedController(controllerListBox);
            // Called once here because the TextChanged handlers are only attached in the loop
            // below.
            UpdateControllerNames();
            MidiControlPanel[] panels = this.ControlesControladoresMIDI;
            for (int i = 0; i < panels.Length; i += 1)
            {
                panels[i].NameTextBox.TextChanged += new System.Windows.Controls.TextChangedEventHandler(OnControllerNameChanged);
            }
        }

        private void OnControllerNameChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            UpdateControllerNames();
        }

        /// <summary>
        /// Runs only when an item was selected, not when the selection was just cleared.
        /// </summary>
        private void OnControllerSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if ((e.AddedItems.Count > 0))
            {
                ShowSelectedController(sender);
            }
        }

        /// <summary>
        /// Copies each slot's typed name into its list label, for all five slots, including hidden
        /// ones.
        /// </summary>
        private void UpdateControllerNames()
        {
            int i = 0;
            while ((i < this.ControlesControladoresMIDI.Length))
            {
                this.LabelsNombresControladoresMIDI[i].Content = this.ControlesControladoresMIDI[i].NameTextBox.Text;
                i += 1;
            }
        }

        /// <summary>
        /// Collapses every panel and then shows the one at the list's selected index, so exactly
        /// one slot panel is visible. The sender is not used.
        /// </summary>
        private void ShowSelectedController(object sender)
        {
            int selected;
            MidiControlPanel[] panels = this.ControlesControladoresMIDI;
            for (int i = 0; i < panels.Length; i += 1)
            {
                panels[i].Visibility = Visibility.Collapsed;
            }
            selected = controllerListBox.SelectedIndex;
            this.ControlesControladoresMIDI[selected].Visibility = Visibility.Visible;
        }

        private void OnLanguageChanged(object sender, LanguageChangedEventArgs e)
        {
            ApplyTexts();
        }

        /// <summary>
        /// Re-reads every caption from the translator's label table. It runs at load and on each
        /// language change, and the title depends on isNew. The three grid columns are addressed by
        /// position 0, 1 and 2.
        /// </summary>
        private void ApplyTexts()
        {
            if ((isNew == true))
            {
                this.Title = AppRuntime.Translator.Labels[ConstantTable.Get(24280)];
            }
            else
            {
                this.Title = AppRuntime.Translator.Labels[ConstantTable.Get(24284)];
            }
            titleLabel.Content = AppRuntime.Translator.Labels[ConstantTable.Get(24288)];
            mappingGroupBox.Header = AppRuntime.Translator.Labels[ConstantTable.Get(24292)];
            channelLabel.Content = AppRuntime.Translator.Labels[ConstantTable.Get(24296)];
            enabledCheckBox.Content = AppRuntime.Translator.Labels[ConstantTable.Get(24300)];
            enabledLabel.Content = AppRuntime.Translator.Labels[ConstantTable.Get(24304)];
            oscStatusText.Text = AppRuntime.Translator.Labels[ConstantTable.Get(24308)];
            countLabel.Content = AppRuntime.Translator.Labels[ConstantTable.Get(24312)];
            oscGroupBox.Header = AppRuntime.Translator.Labels[ConstantTable.Get(24316)];
            applyButton.Content = AppRuntime.Translator.Labels[ConstantTable.Get(24320)];
            closeButton.Content = AppRuntime.Translator.Labels[ConstantTable.Get(24324)];
            oscCheckBox.Content = AppRuntime.Translator.Labels[ConstantTable.Get(24328)];
            midiCheckBox.Content = AppRuntime.Translator.Labels[ConstantTable.Get(24332)];
            midiLabel.Content = AppRuntime.Translator.Labels[ConstantTable.Get(24336)];
            targetsTextBlock.Text = AppRuntime.Translator.Labels[ConstantTable.Get(24340)];
            targetsGridView.Columns[0].Header = AppRuntime.Translator.Labels[ConstantTable.Get(24348)];
            targetsGridView.Columns[1].Header = AppRuntime.Translator.Labels[ConstantTable.Get(24356)];
            targetsGridView.Columns[2].Header = AppRuntime.Translator.Labels[ConstantTable.Get(24364)];
            hostLabel.Content = AppRuntime.Translator.Labels[ConstantTable.Get(24368)];
            portLabel.Content = AppRuntime.Translator.Labels[ConstantTable.Get(24372)];
            pathLabel.Content = AppRuntime.Translator.Labels[ConstantTable.Get(24376)];
        }

        /// <summary>
        /// Fills the controls from configuration. The controller count is set before the panels get
        /// their controllers, and that count change runs UpdateControlStates. Controllers are
        /// assigned to panels in the order GetDevicesOfType returns them.
        /// </summary>
        private void LoadConfiguration()
        {
            valueTextBox.Text = configuration.Nombre;
            System.Collections.Generic.List<Core.Modelo.ControladorMIDI> controllers = configuration.GetDevicesOfType<Core.Modelo.ControladorMIDI>();
            controllerNumberUpDown.Value = new System.Nullable<int>(controllers.Count);
            MidiControlPanel[] panels = this.ControlesControladoresMIDI;
            int i;
            for (i = 0; (i < controllers.Count); i += 1)
            {
                panels[i].ControladorMIDI = controllers[i];
            }
            enabledCheckBox.IsChecked = new System.Nullable<bool>(configuration.HasKeyboard);
            // Only the first keyboard and the first OSC server are taken. Any further ones are not
            // shown here, and SaveConfiguration does not add them back.
            keyboard = System.Linq.Enumerable.FirstOrDefault<Core.Modelo.Teclado>(configuration.GetDevicesOfType<Core.Modelo.Teclado>());
            oscServer = System.Linq.Enumerable.FirstOrDefault<Core.Modelo.ServidorOSC>(configuration.GetDevicesOfType<Core.Modelo.ServidorOSC>());
            // Cleared before refilling, so loading twice does not duplicate targets.
            oscTargets.Clear();
            oscCheckBox.IsChecked = new System.Nullable<bool>(configuration.HabServidorOSCSolvoTraApp);
            midiCheckBox.IsChecked = new System.Nullable<bool>(configuration.HabServidorOSCOtrasApps);
            if ((oscServer != null))
            {
                // The server's listen port is shown in oscHostTextBox. ValidateInput and
                // SaveConfiguration read the port back from this same box.
                oscHostTextBox.Text = oscServer.ListenPort.ToString();
                foreach (Core.Modelo.OscSendTarget target in oscServer.OscSendTargets)
                {
                    // Each target is cloned, so edits in the dialog do not reach the server until
                    // save.
                    oscTargets.Add((Core.Modelo.OscSendTarget)target.Clone());
                }
            }
            else
            {
                // Without a server, the box shows a default port value from ConstantTable.
                oscHostTextBox.Text = ConstantTable.Get(24388).ToString();
            }
            oscTargetsListView.ItemsSource = oscTargets;
            // Called again at the end because the check boxes set above also decide which panels
            // are visible.
            UpdateControlStates();
        }

        /// <summary>
        /// Keeps the selection inside the visible slots. For example, if the count drops from 3 to
        /// 2 while slot index 2 is selected, the selection moves to index 1.
        /// </summary>
        private void OnControllerCountChanged(object sender, System.Windows.RoutedPropertyChangedEventArgs<object> e)
        {
            int count = controllerNumberUpDown.Value.Value;
            if ((controllerListBox.SelectedIndex >= count))
            {
                controllerListBox.SelectedIndex = (count - 1);
            }
            UpdateControlStates();
        }

        /// <summary>
        /// Derives every dependent control state from the count and the two OSC check boxes. It is
        /// rerun after each change to them, so it must stay free of side effects other than control
        /// state.
        /// </summary>
        private void UpdateControlStates()
        {
            int count;
            System.Windows.Controls.ListBoxItem[] items;
            count = controllerNumberUpDown.Value.GetValueOrDefault();
            items = this.ListItemsControladoresMIDI;
            int i;
            for (i = 0; (i < items.Length); i += 1)
            {
                // List items at or beyond the count are hidden through ToHiddenVisibility. For
                // example, a count of 3 shows items 0 to 2 and hides items 3 and 4.
                items[i].Visibility = BoolConversions.ToHiddenVisibility((i < count));
            }
            // The button is enabled only while the count is above the up-down's minimum.
            insertControllerButton.IsEnabled = (count > controllerNumberUpDown.Minimum.Value);
            controlsGrid.Visibility = BoolConversions.ToVisibility((count > ConstantTable.Get(24408)));
            // Checking midiCheckBox forces oscCheckBox on and locks it, so the second OSC option
            // always implies the first.
            if (midiCheckBox.IsChecked.GetValueOrDefault())
            {
                oscCheckBox.IsChecked = new System.Nullable<bool>(true);
            }
            oscCheckBox.IsEnabled = (midiCheckBox.IsChecked.GetValueOrDefault() == false);
            // midiSettingsPanel follows IsOSCChecked, while oscSettingsPanel follows midiCheckBox
            // alone.
            midiSettingsPanel.Visibility = (IsOSCChecked ? Visibility.Visible : Visibility.Collapsed);
            oscSettingsPanel.Visibility = (midiCheckBox.IsChecked.GetValueOrDefault() ? Visibility.Visible : Visibility.Collapsed);
        }

        /// <summary>
        /// Runs the checks in a fixed order and keeps only the first failure. It shows that one
        /// error and returns false, or returns true when every check passes.
        /// </summary>
        private bool ValidateInput()
        {
            string error = null;
            // The trimmed name is written back into the box, so SaveConfiguration and later checks
            // see the same text.
            valueTextBox.Text = valueTextBox.Text.Trim();
            string name = valueTextBox.Text;
            if ((string.IsNullOrEmpty(name) == true))
            {
                error = AppRuntime.Translator.Labels[ConstantTable.Get(24436)];
            }
            else
            {
                // The name must differ from every other configuration's name, compared trimmed and
                // case-insensitively. For example, "Live" clashes with an existing " live ". The
                // current configuration is skipped by reference.
                foreach (Core.Modelo.Configuracion other in AppRuntime.Model.Configurations)
                {
                    if ((other != configuration))
                    {
                        if ((other.Nombre.Trim().ToLower() == name.ToLower()))
                        {
                            error = AppRuntime.Translator.Labels[ConstantTable.Get(24440)];
                        }
                    }
                }
            }
            // panels is assigned only when the name checks pass. The duplicate checks below run
            // only in that same case, so they never read a null array.
            MidiControlPanel[] panels = null;
            if ((error == null))
            {
                panels = this.ControlesControladoresMIDI;
                // Only the visible slots are validated, up to the current count. The loop stops at
                // the first panel that returns an error message.
                for (int i = 0; i < controllerNumberUpDown.Value.GetValueOrDefault(); i += 1)
                {
                    error = panels[i].Validate();
                    if ((error != null))
                    {
                        break;
                    }
                }
            }
            if ((error == null))
            {
                System.Collections.Generic.List<Core.Modelo.ControladorMIDI> controllers = new System.Collections.Generic.List<Core.Modelo.ControladorMIDI>();
                for (int i = 0; i < controllerNumberUpDown.Value.GetValueOrDefault(); i += 1)
                {
                    controllers.Add(panels[i].ControladorMIDI);
                }
                System.Collections.Generic.List<string> names = new System.Collections.Generic.List<string>();
                // Controller names must be unique among the visible slots, compared exactly with
                // case kept. For example, two slots named "Pads" fail on the second one.
                foreach (Core.Modelo.ControladorMIDI controller in controllers)
                {
                    string controllerName = controller.Nombre;
                    if ((names.Contains(controllerName) == true))
                    {
                        error = AppRuntime.Translator.Labels[ConstantTable.Get(24468)];
                        break;
                    }
                    names.Add(controllerName);
                }
                if ((error == null))
                {
                    System.Collections.Generic.List<string> identifiers = new System.Collections.Generic.List<string>();
                    // Runs only when the names are unique. The same exact-match rule is applied to
                    // NombreDispositivo, so two slots cannot use the same device.
                    foreach (Core.Modelo.ControladorMIDI controller in controllers)
                    {
                        string identifier = controller.NombreDispositivo;
                        if ((identifiers.Contains(identifier) == true))
                        {
                            error = AppRuntime.Translator.Labels[ConstantTable.Get(24472)];
                            break;
                        }
                        identifiers.Add(identifier);
                    }
                }
            }
            if ((error == null))
            {
                // The port is checked only when some OSC option is on. This is the same condition
                // under which SaveConfiguration parses it with int.Parse.
                if ((IsOSCChecked == true))
                {
                    oscHostTextBox.Text = oscHostTextBox.Text.Trim();
                    if ((InputValidator.IsValidPort(oscHostTextBox.Text) == false))
                    {
                        error = AppRuntime.Translator.Labels[ConstantTable.Get(24476)];
                    }
                }
            }
            if ((error == null))
            {
                // The setup must have at least one input. This fails only when there is no
                // keyboard, no OSC option and a controller count of 0.
                if ((enabledCheckBox.IsChecked.GetValueOrDefault() == false))
                {
                    if ((IsOSCChecked == false))
                    {
                        if ((controllerNumberUpDown.Value.GetValueOrDefault() == 0))
                        {
                            error = AppRuntime.Translator.Labels[ConstantTable.Get(24484)];
                        }
                    }
                }
            }
            if ((error != null))
            {
                MessageDisplayer.ShowError(this, error);
            }
            return error == null;
        }

        /// <summary>
        /// True when either OSC check box is checked. Because of UpdateControlStates, midiCheckBox
        /// being checked always implies oscCheckBox is checked too.
        /// </summary>
        private bool IsOSCChecked
        {
            get
            {
                return oscCheckBox.IsChecked == true || midiCheckBox.IsChecked == true;
            }
        }

        /// <summary>
        /// Rebuilds DispositivosEntrada from scratch in a fixed order: the visible controllers by
        /// slot, then the keyboard, then the OSC server. Anything not re-added here is dropped from
        /// the configuration.
        /// </summary>
        private void SaveConfiguration()
        {
            configuration.Nombre = valueTextBox.Text.Trim();
            configuration.DispositivosEntrada.Clear();
            MidiControlPanel[] panels = this.ControlesControladoresMIDI;
            for (int i = 0; i < controllerNumberUpDown.Value.GetValueOrDefault(); i += 1)
            {
                configuration.DispositivosEntrada.Add(panels[i].ControladorMIDI);
            }
            if (enabledCheckBox.IsChecked.GetValueOrDefault())
            {
                // The loaded keyboard is reused if there was one; otherwise a new Teclado is
                // created.
                configuration.DispositivosEntrada.Add(keyboard
                            ?? new Core.Modelo.Teclado());
            }
            configuration.HabServidorOSCSolvoTraApp = oscCheckBox.IsChecked.GetValueOrDefault();
            configuration.HabServidorOSCOtrasApps = midiCheckBox.IsChecked.GetValueOrDefault();
            if ((IsOSCChecked == true))
            {
                Core.Modelo.ServidorOSC server = oscServer
                            ?? new Core.Modelo.ServidorOSC();
                configuration.DispositivosEntrada.Add(server);
                // The text was already accepted by InputValidator.IsValidPort in ValidateInput
                // under the same IsOSCChecked condition.
                server.ListenPort = int.Parse(oscHostTextBox.Text);
                // The targets are reset to an empty list. They are filled only when midiCheckBox
                // is checked, so turning it off drops all send targets.
                server.OscSendTargets = new System.Collections.Generic.List<Core.Modelo.OscSendTarget>();
                if (midiCheckBox.IsChecked.GetValueOrDefault())
                {
                    // ToList copies the working collection into a new list, so later edits to
                    // oscTargets do not change the saved list.
                    server.OscSendTargets = System.Linq.Enumerable.ToList<Core.Modelo.OscSendTarget>(this.oscTargets);
                }
            }
        }

        /// <summary>
        /// Validates, asks for confirmation when a controller's IgnorarCanal option changes on an existing
        /// setup, then saves and closes with DialogResult true. Any exception while doing this
        /// shows one generic error and leaves the dialog open.
        /// </summary>
        private void OnApplyClick(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                if ((ValidateInput() == true))
                {
                    System.Collections.Generic.List<int> changedOptions = new System.Collections.Generic.List<int>();
                    System.Collections.Generic.List<int> changedModels = new System.Collections.Generic.List<int>();
                    System.Collections.Generic.List<int> changedModes = new System.Collections.Generic.List<int>();
                    // Slots from 0 to count minus 1 are the ones SaveConfiguration will keep.
                    int count = controllerNumberUpDown.Value.Value;
                    // Read before saving, so this is the configuration's state before this edit.
                    System.Collections.Generic.List<Core.Modelo.ControladorMIDI> controllers = configuration.GetDevicesOfType<Core.Modelo.ControladorMIDI>();
                    MidiControlPanel[] panels = this.ControlesControladoresMIDI;
                    int i;
                    // Old and new controllers are paired by Id, not by slot, so a reordered
                    // controller is still compared with its own panel. The lists below hold the
                    // panel slot j, which is the controller's index once the setup is saved.
                    for (i = 0; (i < controllers.Count); i += 1)
                    {
                        int j;
                        for (j = 0; (j < count); j += 1)
                        {
                            MidiControlPanel panel = panels[j];
                            if ((controllers[i].Id == panel.ControladorMIDI.Id))
                            {
                                bool ignorarCanal = controllers[i].IgnorarCanal;
                                // An IgnorarCanal change is recorded before the model check, so a
                                // controller can appear in both changedOptions and changedModels.
                                if ((ignorarCanal != panel.ThirdCheckBox.IsChecked.GetValueOrDefault()))
                                {
                                    changedOptions.Add(j);
                                }
                                ControllerProfile profile = panel.SourceComboBox.SelectedItem as ControllerProfile;
                                if ((controllers[i].Modelo != profile.ModelType))
                                {
                                    changedModels.Add(j);
                                    break;
                                }
                                // Mode changes only count for profiles with a Korg native mode;
                                // any other profile ends the comparison here.
                                if ((profile.HasKorgModoNativo == false))
                                {
                                    break;
                                }
                                bool korgModoNativo = controllers[i].KorgModoNativo;
                                if ((korgModoNativo == panel.FirstRadioButton.IsChecked.GetValueOrDefault()))
                                {
                                    break;
                                }
                                changedModes.Add(j);
                                break;
                            }
                        }
                    }
                    // The confirmation is asked only for an existing setup where IgnorarCanal
                    // changed. Cancelling leaves the dialog open with nothing saved.
                    bool proceed = true;
                    if ((isNew == false))
                    {
                        if ((changedOptions.Count > 0))
                        {
                            string question = AppRuntime.Translator.Labels[ConstantTable.Get(24536)];
                            proceed = MessageDisplayer.AskQuestion(this, question) == System.Windows.MessageBoxResult.OK;
                        }
                    }
                    if ((proceed == true))
                    {
                        if ((isNew == false))
                        {
                            // Slots whose IgnorarCanal changed are dropped from the other two
                            // lists, so the mode warning only covers slots without an option
                            // change. Remove takes out one entry for each index.
                            foreach (int index in changedOptions)
                            {
                                changedModels.Remove(index);
                                changedModes.Remove(index);
                            }
                            // This warning is informational; saving continues after it is shown.
                            if ((changedModes.Count > 0))
                            {
                                string message = AppRuntime.Translator.Labels[ConstantTable.Get(24548)];
                                MessageDisplayer.ShowError(this, message);
                            }
                        }
                        if ((isNew == true))
                        {
                            configuration = AppRuntime.Settings.GetConfiguration();
                        }
                        SaveConfiguration();
                        // The list is read again after saving, because SaveConfiguration rebuilt
                        // Controls in panel order, so each slot in changedOptions addresses the
                        // controller of that panel.
                        controllers = configuration.GetDevicesOfType<Core.Modelo.ControladorMIDI>();
                        foreach (int index in changedOptions)
                        {
                            if ((index < controllers.Count))
                            {
                                // Controllers whose IgnorarCanal changed lose all their mappings.
                                // The bound check keeps an index past the saved list from
                                // throwing.
                                controllers[index].Mapeados.Clear();
                            }
                        }
                        this.DialogResult = new System.Nullable<bool>(true);
                        Close();
                    }
                }
            }
            catch (System.Exception)
            {
                string message = AppRuntime.Translator.Labels[ConstantTable.Get(24556)];
                MessageDisplayer.ShowError(this, message);
            }
        }

        /// <summary>
        /// Removes the selected slot by shifting every later panel's state down one place. For
        /// example, with slot index 1 removed, panel 2 copies into 1, 3 into 2 and 4 into 3. Then
        /// the last panel is reset and the count lowered.
        /// </summary>
        private void OnRemoveControllerClick(object sender, System.Windows.RoutedEventArgs e)
        {
            MidiControlPanel[] panels = this.ControlesControladoresMIDI;
            int selected = controllerListBox.SelectedIndex;
            string name = panels[selected].NameTextBox.Text;
            // The question is formatted with the one-based slot number and the slot's current
            // name.
            string question = string.Format(AppRuntime.Translator.Labels[ConstantTable.Get(24560)], selected
                            + 1, name);
            if (MessageDisplayer.AskQuestion(this, question) == System.Windows.MessageBoxResult.OK)
            {
                int i;
                for (i = selected; (i < (panels.Length - 1)); i += 1)
                {
                    panels[i + 1].CopyStateTo(panels[i]);
                }
                panels[(panels.Length - 1)].ResetControls();
                // Lowering the count raises ValueChanged, which moves the selection back into
                // range and hides the freed slot.
                controllerNumberUpDown.Value = controllerNumberUpDown.Value.Value - 1;
            }
        }

        /// <summary>
        /// Edit and delete are usable only while a target is selected.
        /// </summary>
        private void OnTargetSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            bool hasSelection = (((System.Windows.Controls.ListView)(sender)).SelectedItems.Count > 0);
            editTargetButton.IsEnabled = hasSelection;
            deleteTargetButton.IsEnabled = hasSelection;
        }

        private void OnAddTargetClick(object sender, System.Windows.RoutedEventArgs e)
        {
            // A null target makes the editor start empty. The entered value is appended only when
            // the dialog returns true.
            OscTargetEditorWindow editor = new OscTargetEditorWindow(this, null);
            if (editor.ShowDialog() == true)
            {
                oscTargets.Add(editor.Value);
            }
        }

        private void OnEditTargetClick(object sender, System.Windows.RoutedEventArgs e)
        {
            if ((oscTargetsListView.SelectedItems.Count > 0))
            {
                // Only the first selected target is edited.
                Core.Modelo.OscSendTarget target = ((Core.Modelo.OscSendTarget)(oscTargetsListView.SelectedItems[0]));
                OscTargetEditorWindow editor = new OscTargetEditorWindow(this, target);
                if (editor.ShowDialog() == true)
                {
                    // The old item is replaced at the index IndexOf finds, so the edited target
                    // keeps its place in the list.
                    int index = oscTargets.IndexOf(target);
                    oscTargets.RemoveAt(index);
                    oscTargets.Insert(index, editor.Value);
                }
            }
        }

        private void OnDeleteTargetClick(object sender, System.Windows.RoutedEventArgs e)
        {
            if ((oscTargetsListView.SelectedItems.Count > 0))
            {
                string question = AppRuntime.Translator.Labels[ConstantTable.Get(24616)];
                if (MessageDisplayer.AskQuestion(this, question) == System.Windows.MessageBoxResult.OK)
                {
                    // Removes only the first selected target, after the user confirms.
                    oscTargets.Remove(((Core.Modelo.OscSendTarget)(oscTargetsListView.SelectedItems[0])));
                }
            }
        }

        /// <summary>
        /// Both check-box handlers rerun UpdateControlStates, so the forced oscCheckBox state and
        /// the panel visibility stay in step with each click.
        /// </summary>
        private void OnOscCheckBoxClick(object sender, System.Windows.RoutedEventArgs e)
        {
            UpdateControlStates();
        }

        private void OnMidiCheckBoxClick(object sender, System.Windows.RoutedEventArgs e)
        {
            UpdateControlStates();
        }
    }
}
