/*
 * Hosts a ribbon, a configuration picker and up to five rows that pair a controller with a MIDI
 * input and output device, and runs a start/stop routing session from them. A derived window hands
 * its controls to InitializeControls, which stores them and wires the ribbon and the start and
 * stop buttons. OnLoaded then loads the model, fills the configuration list, starts the
 * connectivity monitor and the countdown notifier, applies the stored language and queues
 * RunFirstStart on the dispatcher. Start validates the row choices, saves them back to the model
 * and builds an InputManager and an InputMapIndex, whose control changes go to the
 * OnMappingMatched or OnMappingUnmatched hooks. Stop, the status and countdown handlers and
 * OnClosing share isRunning, closeRequested and isSuppressed to decide what to tear down, save and
 * release.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Ribbon;

namespace App.Midi
{
    /// <summary>
    /// Most members assume InitializeControls has already run: the control fields stay null until
    /// then, and OnLoaded, the selection handlers and SetControlsState use them without null
    /// checks.
    /// </summary>
    public class RoutingWindowBase : Window
    {
        private Ribbon ribbon;
        private RibbonApplicationMenu applicationMenu;
        private RibbonApplicationMenuItem exitMenuItem;
        private RibbonTab mainTab;
        private RibbonGroup configurationGroup;
        private RibbonButton configurationButton;
        private RibbonGroup channelGroup;
        private RibbonToggleButton firstChannelToggle;
        private RibbonToggleButton secondChannelToggle;
        private RibbonGroup helpGroup;
        private RibbonButton logButton;
        private RibbonButton licenseButton;
        private WarningBanner warningBanner;
        private Label configurationLabel;
        private ComboBox configurationComboBox;
        private GroupBox controllerGroupBox;
        private Label inputHeaderLabel;
        private Label outputHeaderLabel;
        /// <summary>
        /// Fields that share a numeric suffix form one controller row: label border and label,
        /// input border and combo, output border and combo with suffix i all belong to controller i
        /// of the selected configuration.
        /// </summary>
        private Border labelBorder0;
        private Border labelBorder1;
        private Border labelBorder2;
        private Border labelBorder3;
        private Border labelBorder4;
        private Label controllerLabel0;
        private Label controllerLabel1;
        private Label controllerLabel2;
        private Label controllerLabel3;
        private Label controllerLabel4;
        private Border inputBorder0;
        private Border inputBorder1;
        private Border inputBorder2;
        private Border inputBorder3;
        private Border inputBorder4;
        private ComboBox inputComboBox0;
        private ComboBox inputComboBox1;
        private ComboBox inputComboBox2;
        private ComboBox inputComboBox3;
        private ComboBox inputComboBox4;
        private Border outputBorder0;
        private Border outputBorder1;
        private Border outputBorder2;
        private Border outputBorder3;
        private Border outputBorder4;
        private ComboBox outputComboBox0;
        private ComboBox outputComboBox1;
        private ComboBox outputComboBox2;
        private ComboBox outputComboBox3;
        private ComboBox outputComboBox4;
        private Button startButton;
        private Button stopButton;

        /// <summary>
        /// Holds the configuration last picked in the combo. It stays null until
        /// OnConfigurationSelectionChanged runs, and ValidateSelectedDevices, SaveMappings and
        /// Start all read it.
        /// </summary>
        protected Core.Modelo.Configuracion settings;
        /// <summary>
        /// Created in OnLoaded, so it is null before loading, which is why OnClosing checks it.
        /// UpdateTitle reads it without a check.
        /// </summary>
        protected ConnectivityMonitor deviceManager;
        /// <summary>
        /// Created in OnLoaded next to deviceManager. Its remaining ticks are saved on close and on
        /// completion, and restored on the next load.
        /// </summary>
        protected CountdownNotifier inputMonitor;
        /// <summary>
        /// Static, so it is shared by every instance. The static constructor sets it and the first
        /// RunFirstStart that runs without a pending close clears it. As a result, the question
        /// about an empty configuration list is asked at most once per process, even when the
        /// window is recreated.
        /// </summary>
        protected static bool _primerInicio;
        /// <summary>
        /// Set only when the user answers Yes in RunFirstStart. SwitchToSetupWindow passes it to
        /// OpenWindow.
        /// </summary>
        protected bool isAutoDetected;
        /// <summary>
        /// Set by OnStatusChanged when the connectivity status becomes invalid, and exposed as
        /// Cerrar. RunFirstStart and ShowErrorDialog check it so they show no dialogs while the
        /// window is shutting down.
        /// </summary>
        protected bool closeRequested;
        /// <summary>
        /// False after construction. SwitchToSetupWindow sets it just before Close, so OnLoaded
        /// returns early and OnClosing skips the shutdown exchange and the mutex release.
        /// </summary>
        protected bool isSuppressed;
        /// <summary>
        /// Taken from the constructor. When true, OnLoaded skips reading the startup exchange file
        /// and showing the consent window.
        /// </summary>
        protected bool isReadOnly;
        /// <summary>
        /// Set true only as the last step of a successful Start, and cleared by Stop.
        /// </summary>
        protected bool isRunning;
        /// <summary>
        /// Non-null only between a Start that got as far as creating it and the next Stop.
        /// </summary>
        protected InputManager inputManager;
        /// <summary>
        /// Rebuilt from the current settings on every Start. OnControlChanged uses it to resolve
        /// each control change.
        /// </summary>
        private InputMapIndex mapIndex;

        /// <summary>
        /// Only records the flags and, when logging is enabled, sets up KeyboardHook with a flag
        /// taken from a constant-table entry compared with zero. Work that needs the controls is
        /// deferred to OnLoaded, because the control fields are set by InitializeControls, which
        /// can only run after this constructor.
        /// </summary>
        public RoutingWindowBase(bool readOnly)
        {
            isSuppressed = false;
            isReadOnly = readOnly;

            if (AppRuntime.Settings.EnableLogging)
            {
                KeyboardHook.Initialize(this, ConstantTable.GetInt32(11028) != 0);
            }

            Loaded += new RoutedEventHandler(OnLoaded);
        }

        /// <summary>
        /// Runs once per application domain, so _primerInicio starts true for the first window
        /// only.
        /// </summary>
        static RoutingWindowBase()
        {
            _primerInicio = true;
        }

        /// <summary>
        /// True after an invalid connectivity status has forced the window to close.
        /// </summary>
        public bool Cerrar
        {
            get { return closeRequested; }
        }

        /// <summary>
        /// Stores each passed control in the field of the same name and attaches the ribbon Loaded
        /// handler and the start and stop Click handlers. It must be called before the window
        /// loads. Calling it again attaches the handlers a second time.
        /// </summary>
        public void InitializeControls(Type windowType, Ribbon ribbon, RibbonApplicationMenu applicationMenu, RibbonApplicationMenuItem exitMenuItem, RibbonTab mainTab, RibbonGroup configurationGroup, RibbonButton configurationButton, RibbonGroup channelGroup, RibbonToggleButton firstChannelToggle, RibbonToggleButton secondChannelToggle, RibbonGroup helpGroup, RibbonButton logButton, RibbonButton licenseButton, WarningBanner warningBanner, Label configurationLabel, ComboBox configurationComboBox, GroupBox controllerGroupBox, Label inputHeaderLabel, Label outputHeaderLabel, Border labelBorder0, Border labelBorder1, Border labelBorder2, Border labelBorder3, Border labelBorder4, Label controllerLabel0, Label controllerLabel1, Label controllerLabel2, Label controllerLabel3, Label controllerLabel4, Border inputBorder0, Border inputBorder1, Border inputBorder2, Border inputBorder3, Border inputBorder4, ComboBox inputComboBox0, ComboBox inputComboBox1, ComboBox inputComboBox2, ComboBox inputComboBox3, ComboBox inputComboBox4, Border outputBorder0, Border outputBorder1, Border outputBorder2, Border outputBorder3, Border outputBorder4, ComboBox outputComboBox0, ComboBox outputComboBox1, ComboBox outputComboBox2, ComboBox outputComboBox3, ComboBox outputComboBox4, Button startButton, Button stopButton)
        {
            this.ribbon = ribbon;
            this.applicationMenu = applicationMenu;
            this.exitMenuItem = exitMenuItem;
            this.mainTab = mainTab;
            this.configurationGroup = configurationGroup;
            this.configurationButton = configurationButton;
            this.channelGroup = channelGroup;
            this.firstChannelToggle = firstChannelToggle;
            this.secondChannelToggle = secondChannelToggle;
            this.helpGroup = helpGroup;
            this.logButton = logButton;
            this.licenseButton = licenseButton;
            this.warningBanner = warningBanner;
            this.configurationLabel = configurationLabel;
            this.configurationComboBox = configurationComboBox;
            this.controllerGroupBox = controllerGroupBox;
            this.inputHeaderLabel = inputHeaderLabel;
            this.outputHeaderLabel = outputHeaderLabel;
            this.labelBorder0 = labelBorder0;
            this.labelBorder1 = labelBorder1;
            this.labelBorder2 = labelBorder2;
            this.labelBorder3 = labelBorder3;
            this.labelBorder4 = labelBorder4;
            this.controllerLabel0 = controllerLabel0;
            this.controllerLabel1 = controllerLabel1;
            this.controllerLabel2 = controllerLabel2;
            this.controllerLabel3 = controllerLabel3;
            this.controllerLabel4 = controllerLabel4;
            this.inputBorder0 = inputBorder0;
            this.inputBorder1 = inputBorder1;
            this.inputBorder2 = inputBorder2;
            this.inputBorder3 = inputBorder3;
            this.inputBorder4 = inputBorder4;
            this.inputComboBox0 = inputComboBox0;
            this.inputComboBox1 = inputComboBox1;
            this.inputComboBox2 = inputComboBox2;
            this.inputComboBox3 = inputComboBox3;
            this.inputComboBox4 = inputComboBox4;
            this.outputBorder0 = outputBorder0;
            this.outputBorder1 = outputBorder1;
            this.outputBorder2 = outputBorder2;
            this.outputBorder3 = outputBorder3;
            this.outputBorder4 = outputBorder4;
            this.outputComboBox0 = outputComboBox0;
            this.outputComboBox1 = outputComboBox1;
            this.outputComboBox2 = outputComboBox2;
            this.outputComboBox3 = outputComboBox3;
            this.outputComboBox4 = outputComboBox4;
            this.startButton = startButton;
            this.stopButton = stopButton;

            // The application menu is attached in OnRibbonLoaded, once the ribbon itself has
            // loaded.
            this.ribbon.Loaded += new RoutedEventHandler(OnRibbonLoaded);
            this.startButton.Click += new RoutedEventHandler(OnStartClick);
            this.stopButton.Click += new RoutedEventHandler(OnStopClick);
        }

        /// <summary>
        /// Builds a new array on every call, in row order 0 to 4. Index i matches controller i and
        /// index i of GetOutputComboBoxes, and OnInputSelectionChanged relies on this when it uses
        /// Array.IndexOf.
        /// </summary>
        private ComboBox[] GetInputComboBoxes()
        {
            return new ComboBox[]
            {
                inputComboBox0,
                inputComboBox1,
                inputComboBox2,
                inputComboBox3,
                inputComboBox4
            };
        }

        /// <summary>
        /// Uses the same row order as GetInputComboBoxes, so the same index names the input and
        /// output of one controller.
        /// </summary>
        private ComboBox[] GetOutputComboBoxes()
        {
            return new ComboBox[]
            {
                outputComboBox0,
                outputComboBox1,
                outputComboBox2,
                outputComboBox3,
                outputComboBox4
            };
        }

        //Definicion de eventos
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Skips all setup if the window is already being handed over to the setup window.
            if (isSuppressed)
            {
                return;
            }

            // Any failure in this block is swallowed so that loading continues. That includes a
            // missing key, since the Dictionary indexer throws KeyNotFoundException, and an
            // unreadable file. An empty or null path skips it entirely.
            if (!isReadOnly)
            {
                try
                {
                    string path = AppRuntime.Paths.ExchangeData(ChargeLevel.Startup);
                    if (!string.IsNullOrEmpty(path))
                    {
                        Dictionary<string, string> values = KeyValueFile.Read(path);
                        // The consent window opens only when this entry equals the application
                        // name. The same entry and a second one are passed as its two texts.
                        if (values[StringTable.GetString(39628)] == AppRuntime.Settings.AppName)
                        {
                            new ConsentWindow(this, values[StringTable.GetString(39628)], values[StringTable.GetString(39643)]).ShowDialog();
                        }
                    }
                }
                catch (Exception)
                {
                }
            }

            // The model is loaded before binding so the combo lists the current configurations.
            AppRuntime.Model.Load();
            configurationComboBox.ItemsSource = AppRuntime.Model.Configurations;
            // The handler is attached before the preselection below, so setting SelectedIndex
            // fills the controller rows through OnConfigurationSelectionChanged.
            configurationComboBox.SelectionChanged += new SelectionChangedEventHandler(OnConfigurationSelectionChanged);
            // An index from the constant table is preselected only when the configuration count
            // equals another constant-table value. Otherwise nothing is selected and the rows keep
            // their designer state.
            if (configurationComboBox.Items.Count == ConstantTable.GetInt32(10492))
            {
                configurationComboBox.SelectedIndex = ConstantTable.GetInt32(10496);
            }

            // Each input change automatically selects the output device with the same name (see
            // OnInputSelectionChanged).
            ComboBox[] inputComboBoxes = GetInputComboBoxes();
            for (int i = 0; i < inputComboBoxes.Length; i++)
            {
                inputComboBoxes[i].SelectionChanged += new SelectionChangedEventHandler(OnInputSelectionChanged);
            }

            warningBanner.SetDismissed(ConstantTable.GetInt32(10508) != 0);

            // The monitor must exist before UpdateRibbonToggles below, because UpdateTitle reads
            // deviceManager.IsConnected. StartPolling can already raise StatusChanged, which the
            // comment further down covers.
            deviceManager = new ConnectivityMonitor(AppRuntime.Paths);
            deviceManager.StatusChanged += new ConnectivityMonitor.StatusChangedHandler(OnStatusChanged);
            deviceManager.StartPolling();

            inputMonitor = new CountdownNotifier();
            inputMonitor.StateChanged += new CountdownNotifier.StateChangedHandler(OnCountdownStateChanged);

            // The handler is attached before SetLanguage, so any LanguageChanged event raised for
            // the stored language reaches RefreshLocalizedText.
            Translator.LanguageChanged += new LanguageChangedHandler(OnLabelsChanged);
            Translator.SetLanguage(AppRuntime.Settings.Language);
            UpdateRibbonToggles();

            // Resumes the countdown saved by SaveRemainingTicks on the last close, but only when
            // connected and a positive count remains. For example, a stored 30 restarts the
            // countdown at 30, while a stored 0 starts nothing.
            if (deviceManager.IsConnected)
            {
                int remaining = AppRuntime.Settings.RemainingTicks;
                if (remaining > 0)
                {
                    inputMonitor.StartCountdown(remaining);
                }
            }

            // Queued with BeginInvoke, so RunFirstStart runs after this handler returns rather
            // than in the middle of loading.
            Application.Current.Dispatcher.BeginInvoke(new Action(OnDispatcherRunFirstStart));

            // closeRequested can already be true if a status event fired after StartPolling() above.
            // In that case the window closes once loading completes.
            if (closeRequested)
            {
                Close();
            }
        }

        /// <summary>
        /// When the list is empty on the first start of the process, asks a question. Yes marks the
        /// next window as auto-detected and goes through ShowErrorDialog to the setup window. The
        /// static flag is cleared whatever the answer, but only when no close is pending.
        /// </summary>
        protected virtual void RunFirstStart()
        {
            if (!closeRequested)
            {
                if (configurationComboBox.Items.Count == 0 && _primerInicio)
                {
                    if (MessageDisplayer.Ask(this, AppRuntime.Translator.Labels[ConstantTable.GetInt32(10520)]) == MessageBoxResult.Yes)
                    {
                        isAutoDetected = true;
                        ShowErrorDialog(this, new RoutedEventArgs());
                    }
                }
                _primerInicio = false;
            }
        }

        /// <summary>
        /// For each MIDI controller in the selected configuration, row i shows its name plus a
        /// suffix, binds both combos to the device lists and preselects the entries whose Name
        /// matches the stored input and output names, or null if none match. The rest of the rows
        /// are collapsed: with 2 controllers, rows 0 and 1 are shown and rows 2 to 4 are collapsed.
        /// The row arrays hold five entries, so a configuration is expected to have at most five
        /// controllers.
        /// </summary>
        protected virtual void OnConfigurationSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Border[] labelBorders = new Border[] { labelBorder0, labelBorder1, labelBorder2, labelBorder3, labelBorder4 };
            Border[] inputBorders = new Border[] { inputBorder0, inputBorder1, inputBorder2, inputBorder3, inputBorder4 };
            Border[] outputBorders = new Border[] { outputBorder0, outputBorder1, outputBorder2, outputBorder3, outputBorder4 };
            Label[] controllerLabels = new Label[] { controllerLabel0, controllerLabel1, controllerLabel2, controllerLabel3, controllerLabel4 };
            ComboBox[] inputComboBoxes = GetInputComboBoxes();
            ComboBox[] outputComboBoxes = GetOutputComboBoxes();
            List<MidiDeviceEntry> inputDevices = MidiDeviceEntry.InputDevices;
            List<MidiDeviceEntry> outputDevices = MidiDeviceEntry.OutputDevices;

            settings = (Core.Modelo.Configuracion)configurationComboBox.SelectedItem;
            // The new selection is pushed to AppRuntime.Settings before its controllers are read.
            AppRuntime.Settings.OnConfigurationChanged(settings);
            List<Core.Modelo.ControladorMIDI> controllers = settings.GetDevicesOfType<Core.Modelo.ControladorMIDI>();

            for (int i = 0; i < controllers.Count; i++)
            {
                controllerLabels[i].Content = controllers[i].Nombre + StringTable.GetString(39678);

                inputComboBoxes[i].DisplayMemberPath = StringTable.GetString(39681);
                inputComboBoxes[i].ItemsSource = inputDevices;
                MidiDeviceEntry inputDevice = inputDevices.Where(x => x.Name == controllers[i].NombreDispositivo).FirstOrDefault();
                // Setting the input here triggers OnInputSelectionChanged, which picks the output
                // with the same name. The explicit output assignment just below then replaces that
                // pick with the stored output name, even when the stored name matches nothing and
                // the result is null.
                inputComboBoxes[i].SelectedItem = inputDevice;

                outputComboBoxes[i].DisplayMemberPath = StringTable.GetString(39681);
                outputComboBoxes[i].ItemsSource = outputDevices;
                MidiDeviceEntry outputDevice = outputDevices.Where(x => x.Name == controllers[i].NombreDispositivoSalida).FirstOrDefault();
                outputComboBoxes[i].SelectedItem = outputDevice;

                labelBorders[i].Visibility = Visibility.Visible;
                inputBorders[i].Visibility = Visibility.Visible;
                outputBorders[i].Visibility = Visibility.Visible;
            }

            for (int i = controllers.Count; i < labelBorders.Length; i++)
            {
                labelBorders[i].Visibility = Visibility.Collapsed;
                inputBorders[i].Visibility = Visibility.Collapsed;
                outputBorders[i].Visibility = Visibility.Collapsed;
            }

            // The whole controller group is hidden when the configuration reports no MIDI
            // controller, even if rows were filled above.
            controllerGroupBox.Visibility = settings.HasMidiController ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Finds the row by reference in a fresh array of input combos and selects the output whose
        /// Name equals the chosen input's. Clearing an input (a null selection) leaves the output
        /// untouched. A name with no matching output clears the output.
        /// </summary>
        private void OnInputSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox control = (ComboBox)sender;
            MidiDeviceEntry selectedDevice = control.SelectedItem as MidiDeviceEntry;

            if (selectedDevice != null)
            {
                int index = Array.IndexOf<object>(GetInputComboBoxes(), sender);
                if (index >= 0)
                {
                    //Buscamos la salida con el mismo nombre que la entrada elegida
                    MidiDeviceEntry outputDevice = MidiDeviceEntry.OutputDevices.Where(x => x.Name == selectedDevice.Name).FirstOrDefault();
                    GetOutputComboBoxes()[index].SelectedItem = outputDevice;
                }
            }
        }

        /// <summary>
        /// Runs in this order: base handling, the shutdown data exchange, stopping a running
        /// session, saving the countdown, unhooking the monitors and the static Translator event,
        /// and releasing the mutex. The shutdown exchange and the mutex release are skipped when
        /// isSuppressed is set. Unhooking with new delegate instances works because delegates
        /// compare equal by target and method. Leaving the static LanguageChanged event hooked
        /// would keep calling into this closed window's controls.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);

            if (!isSuppressed)
            {
                AppRuntime.Paths.ExchangeData(ChargeLevel.Shutdown);
            }
            if (isRunning)
            {
                Stop();
            }

            SaveRemainingTicks();

            if (deviceManager != null)
            {
                deviceManager.StatusChanged -= new ConnectivityMonitor.StatusChangedHandler(OnStatusChanged);
                deviceManager.StopPolling();
            }
            if (inputMonitor != null)
            {
                inputMonitor.StateChanged -= new CountdownNotifier.StateChangedHandler(OnCountdownStateChanged);
            }
            Translator.LanguageChanged -= new LanguageChangedHandler(OnLabelsChanged);

            if (!isSuppressed)
            {
                AppRuntime.ReleaseMutex();
            }
        }

        /// <summary>
        /// Stores the remaining ticks only while the countdown is Running, clamped at zero. Every
        /// other state stores 0, and the settings are saved on every call. For example, Running
        /// with -3 left saves 0, and Running with 12 left saves 12. Nothing happens if the window
        /// closed before OnLoaded created the notifier.
        /// </summary>
        private void SaveRemainingTicks()
        {
            if (inputMonitor != null)
            {
                int remaining = 0;
                if (inputMonitor.CurrentState == CountdownNotifier.CountdownState.Running)
                {
                    remaining = inputMonitor.RemainingTicks;
                    if (remaining < 0)
                    {
                        remaining = 0;
                    }
                }
                AppRuntime.Settings.RemainingTicks = remaining;
                AppRuntime.Settings.SaveSettings();
            }
        }

        /// <summary>
        /// On the first invalid status, stops any session, shows a message and closes the window.
        /// Further invalid events after that are ignored. A valid status refreshes the banner and
        /// the title.
        /// </summary>
        private void OnStatusChanged(object sender, ConnectivityMonitor.StatusChangedEventArgs e)
        {
            if (!e.IsValid)
            {
                if (!closeRequested)
                {
                    if (isRunning)
                    {
                        Stop();
                    }
                    MessageDisplayer.Show(this, AppRuntime.Translator.Labels[ConstantTable.GetInt32(10700)]);
                    // Set before Close so that RunFirstStart or ShowErrorDialog calls still queued
                    // on the dispatcher see it and skip their dialogs. It also lets OnLoaded close
                    // the window if this fired during StartPolling.
                    closeRequested = true;
                    Close();
                    return;
                }
            }
            else
            {
                warningBanner.ApplyStatus(deviceManager);
                UpdateTitle();
            }
        }

        /// <summary>
        /// A Running state ends any session, locks the controls, brings the window to the front and
        /// shows the formatted remaining count on the start button. A Completed state unlocks the
        /// controls, restores the start caption and saves, which stores 0 unless CurrentState still
        /// reports Running. Any other state is ignored.
        /// </summary>
        private void OnCountdownStateChanged(object sender, CountdownNotifier.StateChangedEventArgs e)
        {
            if (e.State == CountdownNotifier.CountdownState.Running)
            {
                if (isRunning)
                {
                    Stop();
                }
                SetControlsState(false, ConstantTable.GetInt32(10716) != 0, ConstantTable.GetInt32(10720) != 0);
                // SetControlsState leaves the stop button as it was when its second flag is true,
                // so the button is disabled explicitly here.
                stopButton.IsEnabled = false;
                WindowState = WindowState.Normal;
                Activate();
                startButton.IsEnabled = false;
                string text = string.Format(AppRuntime.Translator.Labels[ConstantTable.GetInt32(10736)], (object)e.Remaining);
                startButton.Content = text;
                return;
            }
            if (e.State == CountdownNotifier.CountdownState.Completed)
            {
                SetControlsState(true, ConstantTable.GetInt32(10748) != 0, ConstantTable.GetInt32(10752) != 0);
                startButton.IsEnabled = true;
                startButton.Content = AppRuntime.Translator.Labels[ConstantTable.GetInt32(10760)];
                SaveRemainingTicks();
            }
        }

        private void OnLabelsChanged(object sender, LanguageChangedEventArgs e)
        {
            RefreshLocalizedText();
        }

        /// <summary>
        /// Rewrites every ribbon and window caption from the current Translator labels. The main
        /// tab header comes from DisplayName, not from a label. An override should call this base
        /// method to keep these captions.
        /// </summary>
        protected virtual void RefreshLocalizedText()
        {
            applicationMenu.Label = AppRuntime.Translator.Labels[ConstantTable.GetInt32(10764)];
            RibbonMenuHelper.RefreshApplicationMenu(applicationMenu);
            exitMenuItem.Header = AppRuntime.Translator.Labels[ConstantTable.GetInt32(10768)];
            mainTab.Header = AppRuntime.Settings.DisplayName;
            configurationGroup.Header = AppRuntime.Translator.Labels[ConstantTable.GetInt32(10772)];
            configurationButton.Label = AppRuntime.Translator.Labels[ConstantTable.GetInt32(10776)];
            channelGroup.Header = AppRuntime.Translator.Labels[ConstantTable.GetInt32(10780)];
            firstChannelToggle.Label = AppRuntime.Translator.Labels[ConstantTable.GetInt32(10784)];
            secondChannelToggle.Label = AppRuntime.Translator.Labels[ConstantTable.GetInt32(10788)];
            helpGroup.Header = AppRuntime.Translator.Labels[ConstantTable.GetInt32(10792)];
            logButton.Label = AppRuntime.Translator.Labels[ConstantTable.GetInt32(10796)];
            licenseButton.Label = AppRuntime.Translator.Labels[ConstantTable.GetInt32(10800)];
            configurationLabel.Content = AppRuntime.Translator.Labels[ConstantTable.GetInt32(10804)];
            controllerGroupBox.Header = AppRuntime.Translator.Labels[ConstantTable.GetInt32(10808)];
            inputHeaderLabel.Content = AppRuntime.Translator.Labels[ConstantTable.GetInt32(10812)];
            outputHeaderLabel.Content = AppRuntime.Translator.Labels[ConstantTable.GetInt32(10816)];
            startButton.Content = AppRuntime.Translator.Labels[ConstantTable.GetInt32(10820)];
            stopButton.Content = AppRuntime.Translator.Labels[ConstantTable.GetInt32(10824)];
        }

        private void OnRibbonLoaded(object sender, RoutedEventArgs e)
        {
            RibbonMenuHelper.AttachApplicationMenu(ribbon, applicationMenu);
        }

        protected virtual void OnRestartRequested(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Shows the install dialog without blocking, unless a close is pending. In every case it
        /// then queues SwitchToSetupWindow, so the current handler unwinds before this window
        /// closes.
        /// </summary>
        protected virtual void ShowErrorDialog(object sender, RoutedEventArgs e)
        {
            if (!closeRequested)
            {
                new InstallDialog(this, AppRuntime.Translator.Labels[ConstantTable.GetInt32(10828)]).Show();
            }
            Application.Current.Dispatcher.BeginInvoke(new Action(SwitchToSetupWindow));
        }

        /// <summary>
        /// Attached to the setup window by SwitchToSetupWindow. When that window's close goes
        /// ahead, this handler detaches itself so it runs only once and opens a fresh window built
        /// from the settings, with a flag taken from the constant table. If e.Cancel is already
        /// set, nothing happens and the handler stays attached for the next attempt.
        /// </summary>
        protected void OnWindowClosing(object sender, CancelEventArgs e)
        {
            if (!e.Cancel)
            {
                ((Window)sender).Closing -= new CancelEventHandler(OnWindowClosing);
                AppRuntime.Settings.CreateWindow(ConstantTable.GetInt32(10836) != 0).Show();
            }
        }

        /// <summary>
        /// Switches the translator to Stable, stores that language's name, saves the settings and
        /// resyncs the toggles and the title.
        /// </summary>
        protected virtual void OnAutoDetectChecked(object sender, RoutedEventArgs e)
        {
            Translator.CurrentLanguage = InterfaceLanguage.Stable;
            AppRuntime.Settings.Language = Translator.GetLanguageName();
            AppRuntime.Settings.SaveSettings();
            UpdateRibbonToggles();
        }

        /// <summary>
        /// The counterpart of OnAutoDetectChecked for the Beta language.
        /// </summary>
        protected virtual void OnAutoDetectUnchecked(object sender, RoutedEventArgs e)
        {
            Translator.CurrentLanguage = InterfaceLanguage.Beta;
            AppRuntime.Settings.Language = Translator.GetLanguageName();
            AppRuntime.Settings.SaveSettings();
            UpdateRibbonToggles();
        }

        /// <summary>
        /// Each toggle mirrors one language, so at most one is checked, and neither is checked for
        /// any other language. It calls UpdateTitle, so it needs deviceManager and is usable only
        /// after OnLoaded.
        /// </summary>
        protected virtual void UpdateRibbonToggles()
        {
            firstChannelToggle.IsChecked = Translator.CurrentLanguage == InterfaceLanguage.Stable;
            secondChannelToggle.IsChecked = Translator.CurrentLanguage == InterfaceLanguage.Beta;
            UpdateTitle();
        }

        /// <summary>
        /// Builds a path under DataFolder from a subfolder and a file name chosen by the current
        /// language. It starts a process with that path only if the file exists, and does nothing
        /// otherwise.
        /// </summary>
        protected virtual void LogStatus(object sender, RoutedEventArgs e)
        {
            string path = Path.Combine(AppRuntime.DataFolder, StringTable.GetString(39690));
            if (Translator.CurrentLanguage == InterfaceLanguage.Stable)
            {
                path = Path.Combine(path, StringTable.GetString(39703));
            }
            else
            {
                path = Path.Combine(path, StringTable.GetString(39728));
            }
            if (File.Exists(path))
            {
                Process.Start(StringTable.GetString(39753), path);
            }
        }

        /// <summary>
        /// When connected, opens the activation dialog, and confirming it refreshes the monitor,
        /// which can raise StatusChanged. When not connected, opens the license window and closes
        /// this window only when that window is confirmed and its ErrorDevolver value is 0. Every
        /// other outcome leaves the window as it is.
        /// </summary>
        protected virtual void RetryInitialize(object sender, RoutedEventArgs e)
        {
            bool? result;
            if (deviceManager.IsConnected)
            {
                result = new ActivationWindow(this).ShowDialog();
                if (result == true)
                {
                    deviceManager.Refresh();
                    return;
                }
            }
            else
            {
                LicenseWindow licenseWindow = new LicenseWindow(this, deviceManager);
                result = licenseWindow.ShowDialog();
                if (result == true)
                {
                    if ((int)licenseWindow.ErrorDevolver == 0)
                    {
                        Close();
                    }
                }
            }
        }

        /// <summary>
        /// The title is DisplayName, a separator and Version, with a suffix added while connected.
        /// deviceManager must already exist.
        /// </summary>
        protected void UpdateTitle()
        {
            string title = string.Concat(AppRuntime.Settings.DisplayName, StringTable.GetString(5930), AppRuntime.Settings.Version);
            if (deviceManager.IsConnected)
            {
                title = title + StringTable.GetString(39778);
            }
            Title = title;
        }

        /// <summary>
        /// Checks that a configuration is selected, then that each controller row has an input and
        /// that no input repeats, then the same for outputs. The first failure shows one message
        /// and returns false. Repeats are found with Contains over objects, which uses the entries'
        /// Equals. For example, rows 0 and 1 sharing one input fail with the duplicate-input
        /// message, and the outputs are not checked. controllers is assigned whenever the output
        /// block runs, because that block needs valid to still be true.
        /// </summary>
        protected virtual bool ValidateSelectedDevices()
        {
            bool valid = true;
            List<Core.Modelo.ControladorMIDI> controllers = null;

            if (configurationComboBox.SelectedItem == null)
            {
                MessageDisplayer.Show(this, AppRuntime.Translator.Labels[ConstantTable.GetInt32(10868)]);
                valid = false;
            }

            if (valid)
            {
                // Relies on settings matching the combo selection, which
                // OnConfigurationSelectionChanged keeps in step.
                controllers = settings.GetDevicesOfType<Core.Modelo.ControladorMIDI>();
                List<MidiDeviceEntry> usedInputs = new List<MidiDeviceEntry>();
                ComboBox[] inputComboBoxes = GetInputComboBoxes();
                for (int i = 0; i < controllers.Count; i++)
                {
                    if (inputComboBoxes[i].SelectedItem == null)
                    {
                        MessageDisplayer.Show(this, AppRuntime.Translator.Labels[ConstantTable.GetInt32(10880)]);
                        valid = false;
                        break;
                    }
                    if (((IEnumerable<object>)usedInputs).Contains(inputComboBoxes[i].SelectedItem))
                    {
                        MessageDisplayer.Show(this, AppRuntime.Translator.Labels[ConstantTable.GetInt32(10888)]);
                        valid = false;
                        break;
                    }
                    usedInputs.Add((MidiDeviceEntry)inputComboBoxes[i].SelectedItem);
                }
            }

            if (valid)
            {
                List<MidiDeviceEntry> usedOutputs = new List<MidiDeviceEntry>();
                ComboBox[] outputComboBoxes = GetOutputComboBoxes();
                for (int i = 0; i < controllers.Count; i++)
                {
                    if (outputComboBoxes[i].SelectedItem == null)
                    {
                        MessageDisplayer.Show(this, AppRuntime.Translator.Labels[ConstantTable.GetInt32(10904)]);
                        valid = false;
                        break;
                    }
                    if (((IEnumerable<object>)usedOutputs).Contains(outputComboBoxes[i].SelectedItem))
                    {
                        MessageDisplayer.Show(this, AppRuntime.Translator.Labels[ConstantTable.GetInt32(10912)]);
                        valid = false;
                        break;
                    }
                    usedOutputs.Add((MidiDeviceEntry)outputComboBoxes[i].SelectedItem);
                }
            }

            return valid;
        }

        /// <summary>
        /// Writes the Name of each row's selected devices back to its controller and saves the
        /// model. The casts assume ValidateSelectedDevices has passed, so no selection is null.
        /// </summary>
        protected void SaveMappings()
        {
            ComboBox[] inputComboBoxes = GetInputComboBoxes();
            ComboBox[] outputComboBoxes = GetOutputComboBoxes();
            List<Core.Modelo.ControladorMIDI> controllers = settings.GetDevicesOfType<Core.Modelo.ControladorMIDI>();

            for (int i = 0; i < controllers.Count; i++)
            {
                controllers[i].NombreDispositivo = ((MidiDeviceEntry)inputComboBoxes[i].SelectedItem).Name;
                controllers[i].NombreDispositivoSalida = ((MidiDeviceEntry)outputComboBoxes[i].SelectedItem).Name;
            }

            AppRuntime.Model.Save();
        }

        /// <summary>
        /// A hook for subclasses to veto a start after validation. The base version always allows
        /// it.
        /// </summary>
        protected virtual bool ShouldStart()
        {
            return true;
        }

        /// <summary>
        /// Runs after the session is set up but before isRunning becomes true, so an exception
        /// thrown here also goes through the rollback in Start.
        /// </summary>
        protected virtual void OnAfterStart()
        {
        }

        /// <summary>
        /// Once validation passes, this saves the mappings, builds the map index and then the input
        /// manager, and subscribes before Initialize so that changes raised during initialization
        /// are delivered. It then reports inactive devices, locks the controls and starts the
        /// countdown when connected. Any exception restores the window, shows an error and calls
        /// Stop.
        /// </summary>
        protected virtual void Start()
        {
            try
            {
                if (ValidateSelectedDevices())
                {
                    if (ShouldStart())
                    {
                        if (AppRuntime.Settings.StartMinimized)
                        {
                            WindowState = WindowState.Minimized;
                        }

                        SaveMappings();

                        mapIndex = new InputMapIndex(settings);
                        inputManager = new InputManager(settings, AppRuntime.Settings.AutoSave);
                        inputManager.ControlChanged += new EventHandler<InputDevice.ControlChangedEventArgs>(OnControlChanged);
                        inputManager.Initialize();

                        // Reports each inactive device separately, so several messages can appear
                        // in a row. A device whose type is None gets a generic message. Any other
                        // type gets a message formatted with the configured input device's Nombre,
                        // or with an empty string when that device is not found.
                        foreach (InputDevice device in inputManager.Devices)
                        {
                            if (!device.IsActive)
                            {
                                if (device.DeviceType == Mode.None)
                                {
                                    MessageDisplayer.Show(this, AppRuntime.Translator.Labels[ConstantTable.GetInt32(10944)]);
                                }
                                else
                                {
                                    Core.Modelo.DispositivoEntrada inputDevice = settings.FindInputDevice(device.Label);
                                    string format = AppRuntime.Translator.Labels[ConstantTable.GetInt32(10948)];
                                    string name = inputDevice != null ? inputDevice.Nombre : null;
                                    if (name == null)
                                    {
                                        name = string.Empty;
                                    }
                                    string message = string.Format(format, name);
                                    MessageDisplayer.Show(this, message);
                                }
                            }
                        }

                        // Locks editing. Whether the stop and exit items stay as they are depends
                        // on the two constant-table flags.
                        SetControlsState(false, ConstantTable.GetInt32(10956) != 0, ConstantTable.GetInt32(10960) != 0);

                        if (deviceManager.IsConnected)
                        {
                            inputMonitor.Start();
                        }

                        OnAfterStart();
                        // isRunning is set last. If anything above throws, it stays false and
                        // the catch block rolls back through Stop.
                        isRunning = true;
                    }
                }
            }
            catch (Exception)
            {
                WindowState = WindowState.Normal;
                Activate();
                MessageDisplayer.Show(this, AppRuntime.Translator.Labels[ConstantTable.GetInt32(10972)]);
                Stop();
            }
        }

        /// <summary>
        /// Also used as the rollback after a failed Start. The manager block is skipped when
        /// inputManager is null, for example when Start threw before creating it. The handler is
        /// removed before the manager stops. inputMonitor must exist, so this needs OnLoaded to
        /// have run.
        /// </summary>
        protected virtual void Stop()
        {
            if (inputManager != null)
            {
                inputManager.ControlChanged -= new EventHandler<InputDevice.ControlChangedEventArgs>(OnControlChanged);
                inputManager.Stop();
                inputManager = null;
            }

            inputMonitor.Stop();
            isRunning = false;
            stopButton.IsEnabled = false;
            SetControlsState(true, ConstantTable.GetInt32(10988) != 0, ConstantTable.GetInt32(10992) != 0);
        }

        /// <summary>
        /// Resolves the control and its raw value through the map index. A match goes to
        /// OnMappingMatched with the raw value, the mapped value and e.Data, and marks the event
        /// handled. Otherwise the whole event goes to OnMappingUnmatched, and Handled is left for
        /// the subclass to set.
        /// </summary>
        private void OnControlChanged(object sender, InputDevice.ControlChangedEventArgs e)
        {
            InputDevice device = (InputDevice)sender;
            Core.Modelo.Control control = e.Control;
            int value = e.Valor;
            int mappedValue;

            Core.Modelo.Mapeado mapping = mapIndex.FindMapping(control, value, out mappedValue);
            if (mapping != null)
            {
                OnMappingMatched(device, mapping, value, mappedValue, e.Data);
                e.Handled = true;
                return;
            }

            OnMappingUnmatched(device, e);
        }

        protected virtual void OnMappingMatched(InputDevice device, Core.Modelo.Mapeado mapping, int value, int mappedValue, object state)
        {
        }

        protected virtual void OnMappingUnmatched(InputDevice device, InputDevice.ControlChangedEventArgs e)
        {
        }

        /// <summary>
        /// Start, the configuration combo, all ten device combos (collapsed rows included) and the
        /// ribbon buttons follow the enabled flag. Stop takes the opposite value unless
        /// keepStopButton is true. Exit is enabled when either flag is true. For example, (false,
        /// false, true) turns start off, stop on, exit on and every combo off.
        /// </summary>
        protected virtual void SetControlsState(bool enabled, bool keepStopButton = false, bool keepExitEnabled = false)
        {
            startButton.IsEnabled = enabled;
            if (!keepStopButton)
            {
                stopButton.IsEnabled = !enabled;
            }
            exitMenuItem.IsEnabled = keepExitEnabled | enabled;
            configurationComboBox.IsEnabled = enabled;

            ComboBox[] comboBoxes = GetInputComboBoxes();
            for (int i = 0; i < comboBoxes.Length; i++)
            {
                comboBoxes[i].IsEnabled = enabled;
            }
            comboBoxes = GetOutputComboBoxes();
            for (int i = 0; i < comboBoxes.Length; i++)
            {
                comboBoxes[i].IsEnabled = enabled;
            }

            configurationButton.IsEnabled = enabled;
            firstChannelToggle.IsEnabled = enabled;
            secondChannelToggle.IsEnabled = enabled;
            logButton.IsEnabled = enabled;
            licenseButton.IsEnabled = enabled;
        }

        private void OnStartClick(object sender, RoutedEventArgs e)
        {
            Start();
        }

        private void OnStopClick(object sender, RoutedEventArgs e)
        {
            Stop();
        }

        /// <summary>
        /// Wraps RunFirstStart so it fits the parameterless Action queued in OnLoaded.
        /// </summary>
        private void OnDispatcherRunFirstStart()
        {
            RunFirstStart();
        }

        /// <summary>
        /// isSuppressed is set first, so this window's OnClosing skips the shutdown exchange and
        /// the mutex release. The window from OpenWindow must be a ConfigurationEditorWindowBase or
        /// the cast throws. Its Closing event is hooked to OnWindowClosing so that closing it opens
        /// a main window again. It is shown before this window closes.
        /// </summary>
        private void SwitchToSetupWindow()
        {
            isSuppressed = true;
            ConfigurationEditorWindowBase setupWindow = (ConfigurationEditorWindowBase)AppRuntime.Settings.OpenWindow(isAutoDetected);
            setupWindow.Closing += new CancelEventHandler(OnWindowClosing);
            setupWindow.Show();
            Close();
        }
    }
}
