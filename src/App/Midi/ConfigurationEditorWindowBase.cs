/*
 * Provides the base window for editing MIDI/OSC configurations: it keeps the open configuration,
 * the editor mode and an unsaved-changes flag, and keeps the ribbon, tree, device picker and
 * message panels in step with them. A derived window hands over its controls through
 * InitializeRibbonControls; Loaded then starts connectivity polling, loads the stored
 * configurations and applies the language, and Closing asks about unsaved work. Ribbon handlers
 * create, open, edit, save, delete, import and export configurations through AppRuntime.Model, and
 * ConfirmPendingChanges runs before create, open and a user close. Run and design modes start an
 * InputManager whose control events are passed to the UI thread to show or learn values, and each
 * tree validation rebuilds the device states and the warning and error panels.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Ribbon;
using System.Windows.Documents;
using Microsoft.Win32;

namespace App.Midi
{
	/// <summary>
	/// Derived windows supply every control this class drives through InitializeRibbonControls.
	/// That call must come before Loaded and before Modo or UpdateControlStates are used, since
	/// both dereference those fields.
	/// </summary>
	public class ConfigurationEditorWindowBase : Window
	{
        /// <summary>
        /// Registered with Window as owner type, not ConfigurationEditorWindowBase, and defaults to false until Modo
        /// is first set.
        /// </summary>
        public static readonly DependencyProperty EsModoSeleccionableProperty = DependencyProperty.Register(StringTable.GetString(100342), typeof(bool), typeof(Window), new PropertyMetadata(false));

        /// <summary>
        /// Ribbon and panel references are filled only by InitializeRibbonControls and stay null
        /// until then.
        /// </summary>
        private Ribbon mainRibbon;
        private RibbonApplicationMenu appMenu;
        private RibbonApplicationMenuItem newMenuItem;
        private RibbonApplicationMenuItem openMenuItem;
        private RibbonApplicationMenuItem importMenuItem;
        private RibbonApplicationMenuItem exportMenuItem;
        private RibbonApplicationMenuItem exitMenuItem;
        private RibbonTab mainTab;
        private RibbonGroup fileGroup;
        private RibbonButton saveButton;
        private RibbonGroup editGroup;
        private RibbonButton editButton;
        private RibbonButton resetMappingsButton;
        private RibbonButton deleteButton;
        private RibbonGroup viewGroup;
        private RibbonToggleButton runModeToggle;
        private RibbonToggleButton monitorModeToggle;
        private RibbonToggleButton designModeToggle;
        private RibbonGroup toolsGroup;
        private RibbonButton editMappingButton;
        private RibbonButton expandAllButton;
        /// <summary>
        /// Lists the configuration's input devices and is told, after each validation, which
        /// devices are inactive and which are used.
        /// </summary>
        private DeviceListView controllerPicker;
        /// <summary>
        /// Holds the editable mappings and supplies SelectedItem, Errors, CheckedTags, AcceptedTags
        /// and Mappings, which the save, status and validation code read.
        /// </summary>
        private ConfigurationTreeView configurationTree;
        private Label hintLabel;
        private Border errorBorder;
        private TextBlock errorText;
        private TextBlock usedDevicesText;
        private Button closeButton;
        private Border warningBorder;
        private TextBlock warningText;
        private Border statusBorder;
        private TextBlock statusText;

        /// <summary>
        /// Null means no configuration is open; most buttons, the tree and the status border take
        /// their enabled or visible state from whether this is null.
        /// </summary>
        protected Core.Modelo.Configuracion CurrentConfiguration;
        /// <summary>
        /// Written through Modo so that the dependency property, the tree and the input devices
        /// follow each change.
        /// </summary>
        private EditorMode mode;
        /// <summary>
        /// Created in OnLoaded. UpdateTitle reads it, so a title refresh before Loaded would find
        /// it null.
        /// </summary>
        private ConnectivityMonitor connectivityMonitor;
        /// <summary>
        /// Non-null only while a configuration is open and run or design mode is on; see
        /// UpdateInputDevices.
        /// </summary>
        private InputManager inputDevices;
        /// <summary>
        /// Backing field of ConfiguracionModificada; UpdateTitle reads it directly to add the
        /// modified marker.
        /// </summary>
        private bool configurationModified;
        /// <summary>
        /// Set when a configuration replaces an open one or run mode is chosen; while it is false,
        /// GetStatusMessage returns its first-use text outside design mode.
        /// </summary>
        private bool activated;
        /// <summary>
        /// Set only by the constructor; OnLoaded reads it to decide whether to queue
        /// StartNewConfiguration.
        /// </summary>
        private bool createConfigurationOnStart;
        /// <summary>
        /// Set only by OnConnectivityChanged, so that OnClosing closes without asking about unsaved
        /// changes.
        /// </summary>
        private bool closingForced;
        /// <summary>
        /// Maps a validation error key to its display text; SaveConfiguration and
        /// OnValidationChanged both look errors up here.
        /// </summary>
        protected Dictionary<string, string> ConfigLabels;
        /// <summary>
        /// Maps a tag key to its description, looked up for CheckedTags entries after a save and
        /// during validation.
        /// </summary>
        protected Dictionary<string, string> ConfigDescriptions;
        /// <summary>
        /// Cleared and refilled on each OnValidationChanged, then rendered by UpdateErrors and
        /// UpdateWarnings.
        /// </summary>
        private List<string> errorMessages = new List<string>();
        private List<string> warningMessages = new List<string>();

        /// <summary>
        /// For a call with no arguments, C# overload resolution prefers this constructor over the
        /// one whose only parameter is optional. A window built this way gets no Loaded or Closing
        /// handlers, mode keeps the enum's default value, and both dictionaries stay null.
        /// </summary>
        public ConfigurationEditorWindowBase()
        {
        }

        /// <summary>
        /// In the designer only the create-on-start flag is set; no hooks, handlers or dictionaries are
        /// created.
        /// </summary>
        public ConfigurationEditorWindowBase(bool createConfigurationOnStart = false)
        {
            this.createConfigurationOnStart = createConfigurationOnStart;
            if (DesignerProperties.GetIsInDesignMode(this))
            {
                return;
            }
            // The keyboard hook is installed only when the logging setting is enabled; its second
            // argument is a flag made by comparing a table value with zero.
            if (AppRuntime.Settings.EnableLogging)
            {
                KeyboardHook.Initialize(this, ConstantTable.GetValue(25620) != 0);
            }
            // The window starts with no mode, so input devices stay off until the user picks run
            // or design mode.
            this.mode = EditorMode.MODO_NINGUNO;
            // Loaded does the runtime start-up and Closing asks about unsaved changes; both need
            // the controls passed to InitializeRibbonControls by the time they fire.
            this.Loaded += new RoutedEventHandler(OnLoaded);
            this.Closing += new CancelEventHandler(OnClosing);
            // ConfigDescriptions has exactly these two tag keys. Looking up any other tag throws
            // KeyNotFoundException, and that lookup happens in SaveConfiguration and
            // OnValidationChanged.
            this.ConfigDescriptions = new Dictionary<string, string>
            {
                { Core.Modelo.Configuracion.TagDispositivoSinControles, AppRuntime.Translator.Labels[ConstantTable.GetValue(25628)] },
                { Core.Modelo.Configuracion.TagNoControlesQueEnviar, AppRuntime.Translator.Labels[ConstantTable.GetValue(25632)] }
            };
            // ConfigLabels holds only the TagErrorEsInactivoTieneControles label here; the error
            // handling below looks up error keys in it, so other keys must be added elsewhere.
            this.ConfigLabels = new Dictionary<string, string>();
            this.ConfigLabels.Add(Core.Modelo.Configuracion.TagErrorEsInactivoTieneControles, AppRuntime.Translator.Labels[ConstantTable.GetValue(25636)]);
        }

        /// <summary>
        /// CLR wrapper over the dependency property so that XAML can bind to it; in the code shown,
        /// only Modo's setter writes it.
        /// </summary>
        public bool EsModoSeleccionable
        {
            get { return (bool)GetValue(EsModoSeleccionableProperty); }
            set { SetValue(EsModoSeleccionableProperty, value); }
        }

        public EditorMode Modo
        {
            get { return this.mode; }
            set
            {
                // The field is stored first because UpdateInputDevices reads it. For example,
                // moving from MODO_NINGUNO to MODO_DISENIO with a configuration open creates an
                // InputManager, and moving back to MODO_NINGUNO stops it.
                this.mode = value;
                this.EsModoSeleccionable = ModeChecker.IsSelectedMode(value);
                this.configurationTree.Modo = value;
                this.UpdateInputDevices();
            }
        }

        /// <summary>
        /// Every write, even of the same value, rebuilds the window title, so the modified marker
        /// appears or disappears at once.
        /// </summary>
        private bool ConfiguracionModificada
        {
            get { return this.configurationModified; }
            set
            {
                this.configurationModified = value;
                this.UpdateTitle();
            }
        }

        /// <summary>
        /// Controls are stored by position: each parameter goes into the field assigned on its
        /// line, whatever its name, so OpenMenuItem becomes newMenuItem and NewButton becomes
        /// saveButton. The method also subscribes four handlers, so a second call would attach each
        /// of them twice.
        /// </summary>
        public void InitializeRibbonControls(Ribbon MainRibbon, RibbonApplicationMenu AppMenu, RibbonApplicationMenuItem OpenMenuItem, RibbonApplicationMenuItem SaveMenuItem, RibbonApplicationMenuItem PrintMenuItem, RibbonApplicationMenuItem CloseMenuItem, RibbonApplicationMenuItem ExitMenuItem, RibbonTab MainTab, RibbonGroup FileGroup, RibbonButton NewButton, RibbonGroup EditGroup, RibbonButton EditButton, RibbonButton DeleteButton, RibbonButton RefreshButton, RibbonGroup ViewGroup, RibbonToggleButton ShowActiveToggle, RibbonToggleButton ShowAllToggle, RibbonToggleButton ShowHiddenToggle, RibbonGroup ToolsGroup, RibbonButton ToolButton, RibbonButton HelpButton, DeviceListView ControllerPicker, ConfigurationTreeView ProgressPanel, Label HintLabel, Border ModeBorder, TextBlock CountText, TextBlock ModeText, Button CloseButton, Border ConnectionBorder, TextBlock ConnectionText, Border StatusBorder, TextBlock StatusText)
        {
            this.mainRibbon = MainRibbon;
            this.appMenu = AppMenu;
            this.newMenuItem = OpenMenuItem;
            this.openMenuItem = SaveMenuItem;
            this.importMenuItem = PrintMenuItem;
            this.exportMenuItem = CloseMenuItem;
            this.exitMenuItem = ExitMenuItem;
            this.mainTab = MainTab;
            this.fileGroup = FileGroup;
            this.saveButton = NewButton;
            this.editGroup = EditGroup;
            this.editButton = EditButton;
            this.resetMappingsButton = DeleteButton;
            this.deleteButton = RefreshButton;
            this.viewGroup = ViewGroup;
            this.runModeToggle = ShowActiveToggle;
            this.monitorModeToggle = ShowAllToggle;
            this.designModeToggle = ShowHiddenToggle;
            this.toolsGroup = ToolsGroup;
            this.editMappingButton = ToolButton;
            this.expandAllButton = HelpButton;
            this.controllerPicker = ControllerPicker;
            this.configurationTree = ProgressPanel;
            this.hintLabel = HintLabel;
            this.errorBorder = ModeBorder;
            this.errorText = CountText;
            this.usedDevicesText = ModeText;
            this.closeButton = CloseButton;
            // Wired here rather than in the constructor because the button exists only once it is
            // passed in.
            this.closeButton.Click += new RoutedEventHandler(OnCloseMessagesClick);
            this.warningBorder = ConnectionBorder;
            this.warningText = ConnectionText;
            this.statusBorder = StatusBorder;
            this.statusText = StatusText;
            // The application menu is attached after the ribbon has loaded, when its visual parts
            // exist.
            this.mainRibbon.Loaded += new RoutedEventHandler(OnRibbonLoaded);
            // These two handlers are removed again in OnClosing, but only when the close is not
            // forced.
            this.configurationTree.ValidationChanged += new EventHandler(OnValidationChanged);
            this.controllerPicker.DeviceSelected += new EventHandler<DeviceListView.DeviceSelectionEventArgs>(OnDeviceSelected);
        }

        /// <summary>
        /// Wraps the selection dialog so that IsInSelection can be passed to Where as a method
        /// group. A configuration counts as selected when its Nombre is in the dialog's
        /// Configuraciones, so selection goes by name alone.
        /// </summary>
        private sealed class ImportSelectionContext
        {
            public ConfigurationWindow SelectionWindow;

            internal bool IsInSelection(Core.Modelo.Configuracion configuration)
            {
                return this.SelectionWindow.Configuraciones.Contains(configuration.Nombre);
            }
        }


        /// <summary>
        /// Uses the same name-based test as the import context, here to filter
        /// AppRuntime.Model.Configurations for export.
        /// </summary>
        private sealed class ExportSelectionContext
        {
            public ConfigurationWindow SelectionWindow;

            internal bool IsInSelection(Core.Modelo.Configuracion configuration)
            {
                return this.SelectionWindow.Configuraciones.Contains(configuration.Nombre);
            }
        }

		/// <summary>
		/// WPF can raise Loaded more than once, for example when the ribbon is re-added to the
		/// visual tree, and each raise attaches the menu again.
		/// </summary>
		private void OnRibbonLoaded(object sender, System.Windows.RoutedEventArgs e)
		{
			RibbonMenuHelper.AttachApplicationMenu(
				this.mainRibbon,
                appMenu);
		}

        /// <summary>
        /// Switches the window to another configuration, or to none when given null. The picker
        /// gets the new configuration before the mode is reset, then button states and the title
        /// are refreshed.
        /// </summary>
        protected virtual void SetConfiguration(Core.Modelo.Configuracion configuration)
        {

            // Only a switch away from an already open configuration counts as activation; opening
            // the first configuration leaves activated false.
            if (CurrentConfiguration != null)
            {
                activated = true;
            }

            this.CurrentConfiguration = configuration;

            // The OSC server's mappings (one per action) are built for the chosen configuration
            // before the picker hands it to the tree, so the tree lists the server's actions.
            if (configuration != null)
            {
                AppRuntime.Settings.OnConfigurationChanged(configuration);
            }

            controllerPicker.Configuracion = configuration;

            // Resetting to MODO_NINGUNO stops any InputManager built for the previous
            // configuration. A later run or design mode then builds a new one for this
            // configuration.
            this.Modo = EditorMode.MODO_NINGUNO;

            this.UpdateControlStates();
            // Every switch is marked as an unsaved change: the title gets the modified marker, and
            // ConfirmPendingChanges will prompt before the next open, create or close.
            this.ConfiguracionModificada = true;

        }

        /// <summary>
        /// Pending changes are handled first, and a Cancel answer or a failed save stops the flow.
        /// On OK the new configuration is added and the store saved before it becomes current, so
        /// it is stored even if the user never saves again.
        /// </summary>
        void CreateConfiguration()
        {
            CancelEventArgs args = new CancelEventArgs();
            ConfirmPendingChanges(args);
            if (args.Cancel)
            {
                return;
            }
            MidiOscSettingsWindow settingsWindow = new MidiOscSettingsWindow(this, null);
            bool? result = settingsWindow.ShowDialog();
            if (result == true)
            {
                AppRuntime.Model.AddConfiguration(settingsWindow.Configuracion);
                AppRuntime.Model.Save();
                SetConfiguration(settingsWindow.Configuracion);
            }
        }

        /// <summary>
        /// StartNewConfiguration also calls this with an empty RoutedEventArgs, which the base body
        /// ignores.
        /// </summary>
        protected virtual void OnSaveClick(object sender, System.Windows.RoutedEventArgs e)
        {
            this.CreateConfiguration();
		}

		protected virtual void OnOpenClick(object sender, System.Windows.RoutedEventArgs e)
		{
            CancelEventArgs args = new CancelEventArgs();
            ConfirmPendingChanges(args);
            if (args.Cancel)
            {
                return;
            }
            // HasConfigurations is computed as an emptiness test (the count equal to a table
            // value), so with nothing stored the user is offered to create a configuration;
            // otherwise the selection dialog lists the stored ones.
            if (AppRuntime.Model.HasConfigurations)
            {
                // The create flow runs only when the user answers Yes; any other answer leaves the
                // window unchanged.
                string question = AppRuntime.Translator.Labels[ConstantTable.GetValue(25248)];
                if (MessageDisplayer.ShowQuestion(this, question) == MessageBoxResult.Yes)
                {
                    CreateConfiguration();
                }
            }
            else
            {
                var selectionWindow = new ConfigurationSelectionWindow(this);
                // The configuration is switched only when the dialog returns true; otherwise the
                // current one stays.
                if (selectionWindow.ShowDialog() == true)
                {
                    SetConfiguration(selectionWindow.SelectedConfiguration);
                }
            }
		}

		/// <summary>
		/// ApplyChanges first pushes the tree's edits into the configuration, so the settings
		/// dialog works on current values. On OK, the returned configuration replaces the current
		/// one through SetConfiguration.
		/// </summary>
		protected virtual void OnNewClick(object sender, System.Windows.RoutedEventArgs e)
		{
            configurationTree.ApplyChanges();
            MidiOscSettingsWindow settingsWindow = new MidiOscSettingsWindow(this, CurrentConfiguration);
            bool? result = settingsWindow.ShowDialog();
            if (result == true)
            {
                SetConfiguration(settingsWindow.Configuracion);
                this.ConfiguracionModificada = true;
            }
        }

        /// <summary>
        /// Validates the tree and, when there are no errors, applies the edits and saves the whole
        /// model. failed tells callers whether to stop their pending action: it is true after
        /// validation errors or any exception and false after a successful save.
        /// </summary>
        private void SaveConfiguration(out bool failed)
        {
            failed = false;
            try
            {
                // Validate(true) refills configurationTree.Errors, which the branch below reads.
                configurationTree.Validate(true);
                if (configurationTree.Errors.Count > 0)
                {
                    // Shows at most one message: the first error that is the
                    // TagEnvioActivoAsumiendoControles key or has an entry in ConfigLabels. Errors with neither are skipped silently,
                    // yet still fail the save.
                    foreach (string error in configurationTree.Errors)
                    {
                        string message = null;
                        if (error == Core.Modelo.Configuracion.TagEnvioActivoAsumiendoControles)
                        {
                            message = AppRuntime.Translator.Labels[ConstantTable.GetValue(25280)];
                        }
                        else if (ConfigLabels.ContainsKey(error))
                        {
                            message = ConfigLabels[error];
                        }

                        if (message != null)
                        {
                            MessageDisplayer.ShowMessage(this, message);
                            break;
                        }
                    }
                    failed = true;
                }
                else
                {
                    // Edits are applied to the model before Save so the written data holds them;
                    // the modified flag is cleared only after Save returns.
                    configurationTree.ApplyChanges();
                    AppRuntime.Model.Save();
                    this.ConfiguracionModificada = false;
                    // After a successful save at most one description is shown, for the first
                    // checked tag that is also accepted. If ConfigDescriptions lacks that tag, the
                    // lookup throws into the catch below.
                    foreach (String tag in configurationTree.CheckedTags)
                    {
                        if (configurationTree.AcceptedTags.Contains(tag))
                        {
                            MessageDisplayer.ShowMessage(this, ConfigDescriptions[tag]);
                            break;
                        }
                    }

                }
            }
            catch (Exception)
            {
                // An exception from validation, apply, save or the message lookups ends here with
                // one generic message.
                string message = AppRuntime.Translator.Labels[ConstantTable.GetValue(25292)];
                MessageDisplayer.ShowMessage(this, message);
                // A save that threw has failed, so ConfirmPendingChanges keeps the pending action
                // from going ahead.
                failed = true;
            }

        }
        
		/// <summary>
		/// SaveConfiguration already shows its own messages, so the failed result is not needed
		/// here.
		/// </summary>
		protected virtual void OnValidateClick(object sender, System.Windows.RoutedEventArgs e)
		{
            bool failed;
            SaveConfiguration(out failed);
		}

        /// <summary>
        /// Close goes through OnClosing, which asks about unsaved changes and can cancel the close.
        /// </summary>
        protected virtual void OnShowDetailsClick(object sender, System.Windows.RoutedEventArgs e)
		{
            this.Close();
		}

        /// <summary>
        /// A load error is only reported, and the window carries on with whatever AppRuntime.Model
        /// holds.
        /// </summary>
        private void LoadConfigurations()
        {
            try
            {
                AppRuntime.Model.Load();
            }
            catch (System.Exception)
            {
                string message = AppRuntime.Translator.Labels[ConstantTable.GetValue(25300)];
                MessageDisplayer.ShowMessage(this, message);
            }
        }

        protected virtual void OnSelectModeOff(object sender, System.Windows.RoutedEventArgs e)
		{
            // Choosing run mode also marks the window activated, which moves the status message
            // past its first-use text.
            this.activated = true;
            this.Modo = EditorMode.MODO_REPRODUCCION;
            // UpdateControlStates sets the three toggles so that only the chosen one stays
            // checked.
            UpdateControlStates();
        }

        protected virtual void OnSelectModeOn(object sender, System.Windows.RoutedEventArgs e)
		{
            // Monitor mode needs no input devices, so Modo stops any running InputManager.
            this.Modo = EditorMode.MODO_MONITORIZACION;
            UpdateControlStates();
		}

        protected virtual void OnSelectModeAuto(object sender, System.Windows.RoutedEventArgs e)
		{
            // Design mode keeps the input devices running so that incoming controls can be learned
            // into the selected item.
            this.Modo = EditorMode.MODO_DISENIO;
            UpdateControlStates();
        }
        
        protected virtual void OnExpandAllClick(object sender, System.Windows.RoutedEventArgs e)
        {
            // Only the tree changes here; the window's own state is untouched.
            configurationTree.ExpandAll();
        }

        /// <summary>
        /// Does nothing without a tree selection. The mapping dialog is owned by the window that
        /// holds the tree, and the item is redrawn only when the dialog returns true.
        /// </summary>
        protected virtual void OnEditSelectedItem(object sender, System.Windows.RoutedEventArgs e)
		{
            ControlBase selectedItem = this.configurationTree.SelectedItem;
            if (selectedItem != null)
            {

                MidiMappingWindow mappingWindow = new MidiMappingWindow(this, CurrentConfiguration, selectedItem);
                mappingWindow.Owner = Window.GetWindow(this.configurationTree);
                if (mappingWindow.ShowDialog() == true)
                {
                    this.ShowEditedItem(selectedItem);
                }
            }
        }

        /// <summary>
        /// Called after the mapping dialog closes with true and after a control is learned in
        /// design mode.
        /// </summary>
        private void ShowEditedItem(ControlBase selectedItem)
        {
            Core.Modelo.Control editedControl = selectedItem.Mapping.Control;
            // The mapping dialog (or a control learned in design mode) may move the
            // control to another device; then the picker is moved to that device and the
            // mapping updated. The tree item is refreshed in either case.
            if (this.configurationTree.SelectedDevice != editedControl.IdDispositivo)
            {
                if (controllerPicker != null)
                {
                    controllerPicker.SelectDevice(editedControl.IdDispositivo);
                }
                selectedItem.Mapping.Control = editedControl;
            }
            configurationTree.RefreshItem(selectedItem);
        }

        /// <summary>
        /// Run mode shows the incoming values and design mode learns them, so the input devices
        /// of the configuration run, as the routing window runs them, only while one of these
        /// two modes is on.
        /// </summary>
        private void UpdateInputDevices()
        {
            // For example, an open configuration in MODO_DISENIO gives needed = true;
            // MODO_MONITORIZACION, or no configuration at all, gives false.
            bool needed = this.CurrentConfiguration != null && (this.mode == EditorMode.MODO_REPRODUCCION || this.mode == EditorMode.MODO_DISENIO);
            // At most one manager exists at a time, and switching between run and design mode
            // keeps the current one. The handler is attached before Initialize, so events raised
            // while devices start are not lost.
            if (needed && this.inputDevices == null)
            {
                this.inputDevices = new InputManager(this.CurrentConfiguration);
                this.inputDevices.ControlChanged += new EventHandler<InputDevice.ControlChangedEventArgs>(OnInputControlChanged);
                this.inputDevices.Initialize();
            }
            else if (!needed)
            {
                this.StopInputDevices();
            }
        }

        /// <summary>
        /// Does nothing when no manager exists. The removal works with a new delegate instance
        /// because delegates compare by target and method. Nulling the field lets
        /// UpdateInputDevices build a fresh manager later.
        /// </summary>
        private void StopInputDevices()
        {
            if (this.inputDevices != null)
            {
                this.inputDevices.ControlChanged -= new EventHandler<InputDevice.ControlChangedEventArgs>(OnInputControlChanged);
                this.inputDevices.Stop();
                this.inputDevices = null;
            }
        }

        /// <summary>
        /// Devices raise their events on their own threads; the tree is updated on the window's.
        /// </summary>
        private void OnInputControlChanged(object sender, InputDevice.ControlChangedEventArgs e)
        {
            // The event values are copied into locals before queueing. BeginInvoke returns at
            // once, so the device thread is not held, and ApplyInput sees the mode current when it
            // runs, not when the event was raised.
            InputDevice device = (InputDevice)sender;
            Core.Modelo.Control control = e.Control;
            int value = e.Valor;
            this.Dispatcher.BeginInvoke(new Action(() => this.ApplyInput(device, control, value)));
        }

        /// <summary>
        /// In design mode the incoming control is learned into the selected item; in run mode the
        /// item that holds the control is selected and shows the value.
        /// </summary>
        private void ApplyInput(InputDevice device, Core.Modelo.Control control, int value)
        {
            if (this.mode == EditorMode.MODO_DISENIO)
            {
                ControlBase selectedItem = this.configurationTree.SelectedItem;
                // The tree item is redrawn only when ControlBinder.ApplyMidiValue returns true.
                if (selectedItem != null && ControlBinder.ApplyMidiValue(device, selectedItem, control, value))
                {
                    this.ShowEditedItem(selectedItem);
                }
            }
            else if (this.mode == EditorMode.MODO_REPRODUCCION)
            {
                // Selects the tree item that matches control.Describe(), and refreshes the value
                // only when such an item was found and selected.
                this.configurationTree.Select(control.Describe(), true);
                if (this.configurationTree.SelectedItem != null)
                {
                    ControlRefresher.RefreshControl(this.configurationTree.SelectedItem, control, value);
                }
            }
        }

        /// <summary>
        /// Puts the configuration name into the translated question, so it needs
        /// CurrentConfiguration to be non-null. Yes resets all tree mappings and marks the
        /// configuration modified without saving.
        /// </summary>
        protected virtual void OnVerifyAccessClick(object sender, System.Windows.RoutedEventArgs e)
		{
            String message = AppRuntime.Translator.Labels[ConstantTable.GetValue(25324)];
            message = string.Format(message, CurrentConfiguration.Nombre);
            if (MessageDisplayer.ShowQuestion(this, message) == MessageBoxResult.Yes)
            {
                this.configurationTree.ResetMappings();
                this.ConfiguracionModificada = true;
            }
        }

        /// <summary>
        /// After confirmation the configuration is removed, the model saved, and the window
        /// switched to no configuration, which hides the tree and shows the hint. An exception
        /// anywhere in that sequence shows an error and leaves CurrentConfiguration as it was.
        /// </summary>
        protected virtual void OnApplyConfigurationClick(object sender, System.Windows.RoutedEventArgs e)
		{
            try
            {
                String message = AppRuntime.Translator.Labels[ConstantTable.GetValue(25336)];
                message = string.Format(message, CurrentConfiguration.Nombre);
                if (MessageDisplayer.ShowQuestion(this, message) == MessageBoxResult.Yes)
                {
                    AppRuntime.Model.RemoveConfiguration(CurrentConfiguration);
                    AppRuntime.Model.Save();
                    SetConfiguration(null);
                }
            }
            catch (System.Exception)
            {
                String message = AppRuntime.Translator.Labels[ConstantTable.GetValue(25344)];
                MessageDisplayer.ShowMessage(this, message);
            }
		}

        /// <summary>
        /// The chosen file is opened as its own ConfigurationStore, and an empty or unreadable file
        /// ends the flow with a message. If any name the user picks already exists in
        /// AppRuntime.Model, a message names the first clash and nothing is imported. Otherwise the
        /// picked configurations are added and the model is saved once.
        /// </summary>
        protected virtual void OnImportClick(object sender, System.Windows.RoutedEventArgs e)
        {
            var openDialog = new OpenFileDialog();
            openDialog.Filter = AppRuntime.Translator.Labels[ConstantTable.GetValue(25348)];
            openDialog.DefaultExt = AppRuntime.Translator.Labels[ConstantTable.GetValue(25352)];
            if (openDialog.ShowDialog() == true)
            {
                bool proceed = true;
                ConfigurationStore importedStore = null;
                try
                {
                    // BuildModel wraps the chosen path and Load reads it; a failure in either
                    // lands in the catch below.
                    importedStore = AppRuntime.BuildModel(openDialog.FileName);
                    importedStore.Load();
                    if (importedStore.Configurations.Count == 0)
                    {
                        MessageDisplayer.ShowMessage(this, AppRuntime.Translator.Labels[ConstantTable.GetValue(25364)]);
                        proceed = false;
                    }
                }
                catch (System.Exception)
                {
                    proceed = false;
                    MessageDisplayer.ShowMessage(this, AppRuntime.Translator.Labels[ConstantTable.GetValue(25376)]);
                }

                if (proceed)
                {
                    // The dialog starts with every imported name preselected; after it closes,
                    // Configuraciones holds the user's choice.
                    var selection = new ImportSelectionContext();
                    selection.SelectionWindow = new ConfigurationWindow(this);
                    selection.SelectionWindow.Modo = ConfigurationWindow.ConfigurationMode.Standard;
                    foreach (Core.Modelo.Configuracion configuration in importedStore.Configurations)
                    {
                        selection.SelectionWindow.Configuraciones.Add(configuration.Nombre);
                    }

                    if (selection.SelectionWindow.ShowDialog() == true)
                    {
                        try
                        {
                            proceed = true;
                            // Example: importing X and Y into a model that already holds Y shows
                            // the clash message for Y, sets proceed to false and breaks both
                            // loops, so X is not added either.
                            foreach (string name in selection.SelectionWindow.Configuraciones)
                            {
                                foreach (Core.Modelo.Configuracion existing in AppRuntime.Model.Configurations)
                                {
                                    if (name == existing.Nombre)
                                    {
                                        string message = string.Format(AppRuntime.Translator.Labels[ConstantTable.GetValue(25392)], existing.Nombre);
                                        MessageDisplayer.ShowMessage(this, message);
                                        proceed = false;
                                    }
                                    if (!proceed)
                                    {
                                        break;
                                    }
                                }
                                if (!proceed)
                                {
                                    break;
                                }
                            }

                            if (proceed)
                            {
                                // ToList fixes the filtered set before the loop adds to
                                // AppRuntime.Model. Matching goes by name, so every imported
                                // configuration whose name was picked is added.
                                foreach (Core.Modelo.Configuracion configuration in importedStore.Configurations.Where(selection.IsInSelection).ToList())
                                {
                                    AppRuntime.Model.AddConfiguration(configuration);
                                }
                                AppRuntime.Model.Save();
                                string doneMessage = AppRuntime.Translator.Labels[ConstantTable.GetValue(25400)];
                                MessageDisplayer.ShowMessage(this, doneMessage);
                            }
                        }
                        catch (System.Exception)
                        {
                            string errorMessage = AppRuntime.Translator.Labels[ConstantTable.GetValue(25404)];
                            MessageDisplayer.ShowMessage(this, errorMessage);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The dialog in Extended mode picks the names and the save dialog picks the file. The
        /// picked configurations from AppRuntime.Model go into a new store for that path, which is
        /// then saved; cancelling either dialog exports nothing.
        /// </summary>
        protected virtual void OnExportClick(object sender, System.Windows.RoutedEventArgs e)
        {
            var selection = new ExportSelectionContext();
            selection.SelectionWindow = new ConfigurationWindow(this);
            selection.SelectionWindow.Modo = ConfigurationWindow.ConfigurationMode.Extended;

            if (selection.SelectionWindow.ShowDialog() == true)
            {
                var saveDialog = new SaveFileDialog();
                saveDialog.Filter = AppRuntime.Translator.Labels[ConstantTable.GetValue(25416)];
                saveDialog.DefaultExt = AppRuntime.Translator.Labels[ConstantTable.GetValue(25420)];
                if (saveDialog.ShowDialog() == true)
                {
                    try
                    {
                        ConfigurationStore exportStore = AppRuntime.BuildModel(saveDialog.FileName);
                        foreach (var configuration in AppRuntime.Model.Configurations.Where(selection.IsInSelection).ToList())
                        {
                            exportStore.AddConfiguration(configuration);
                        }
                        exportStore.Save();
                        var message = AppRuntime.Translator.Labels[ConstantTable.GetValue(25428)];
                        MessageDisplayer.ShowMessage(this, message);
                    }
                    catch (System.Exception)
                    {
                        // Any failure while building, filling or saving the export store shows one
                        // error message.
                        MessageDisplayer.ShowMessage(this, AppRuntime.Translator.Labels[ConstantTable.GetValue(25432)]);
                    }
                }
            }
        }
        #region Comandos relacionados con la actualización de estados de la ventana

        /// <summary>
        /// Recomputes enabled, checked and visible states from CurrentConfiguration, mode and the
        /// tree selection, then rebuilds the title. Derived windows can override it to cover their
        /// own controls.
        /// </summary>
        protected virtual void UpdateControlStates()
		{
            this.saveButton.IsEnabled = this.CurrentConfiguration != null;
            this.editButton.IsEnabled = this.CurrentConfiguration != null;
            this.resetMappingsButton.IsEnabled = this.CurrentConfiguration != null;
            this.deleteButton.IsEnabled = this.CurrentConfiguration != null;
            this.runModeToggle.IsEnabled = this.CurrentConfiguration != null;
            this.monitorModeToggle.IsEnabled = this.CurrentConfiguration != null;
            this.designModeToggle.IsEnabled = this.CurrentConfiguration != null;
            // In run, monitor or design mode exactly one toggle is checked; in MODO_NINGUNO none
            // is.
            this.runModeToggle.IsChecked = this.mode == EditorMode.MODO_REPRODUCCION;
            this.monitorModeToggle.IsChecked = this.mode == EditorMode.MODO_MONITORIZACION;
            this.designModeToggle.IsChecked = this.mode == EditorMode.MODO_DISENIO;
            var selectedItem = this.configurationTree.SelectedItem;
            Core.Modelo.Control selectedControl;
            if (selectedItem == null)
            {
                // With no selection the control is null, so the ControlOSC type test below gives
                // false.
                selectedControl = default(Core.Modelo.Control);
            }
            else
            {
                selectedControl = selectedItem.Mapping.Control;
            }
            // Example: a selected OSC control in MODO_NINGUNO enables editMappingButton and
            // disables expandAllButton. expandAllButton needs a non-OSC control and a mode for
            // which ModeChecker.IsSelectedMode is true.
            var isOscControl = selectedControl is Core.Modelo.ControlOSC;
            this.editMappingButton.IsEnabled = this.CurrentConfiguration != null && this.configurationTree.SelectedItem != null && this.mode == EditorMode.MODO_NINGUNO && isOscControl == true;
            this.expandAllButton.IsEnabled = this.CurrentConfiguration != null && this.configurationTree.SelectedItem != null && ModeChecker.IsSelectedMode(this.mode) && isOscControl == false;
            // The tree and the status border show only while a configuration is open; the hint
            // label shows only while none is.
            configurationTree.Visibility = BoolConversions.ToVisibility(this.CurrentConfiguration != null);
            hintLabel.Visibility = BoolConversions.ToVisibility(this.CurrentConfiguration == null);
            statusBorder.Visibility = BoolConversions.ToVisibility(this.CurrentConfiguration != null);

            this.UpdateTitle();

		}

        /// <summary>
        /// Concatenates, in this order: app name, a separator, version, a connected suffix when the
        /// monitor reports a connection, the configuration name between two table strings, and a
        /// modified marker. It needs connectivityMonitor, which OnLoaded creates.
        /// </summary>
        private void UpdateTitle()
        {
            var title = string.Concat(AppRuntime.Settings.AppName, StringTable.GetString(5930), AppRuntime.Settings.Version);

            if (this.connectivityMonitor.IsConnected == true)
            {
                title = string.Concat(title, AppRuntime.Translator.Labels[ConstantTable.GetValue(25464)]);
            }
            if (CurrentConfiguration != null)
            {
                title = string.Concat(title, StringTable.GetString(100306), CurrentConfiguration.Nombre, StringTable.GetString(100315));
            }
            if (this.configurationModified == true)
            {
                title = string.Concat(title, StringTable.GetString(100318));
            }

            this.Title = title;
        }

        /// <summary>
        /// Decides whether an action that would drop unsaved work may go on. Nothing is asked when
        /// no configuration is open or nothing is modified. Yes saves and sets e.Cancel to the
        /// save's failed result, No goes on without saving, and Cancel stops the action.
        /// </summary>
        private void ConfirmPendingChanges(CancelEventArgs e)
        {
            if (CurrentConfiguration != null)
            {
                if (this.ConfiguracionModificada)
                {
                    string question = AppRuntime.Translator.Labels[ConstantTable.GetValue(25468)];
                    MessageBoxResult answer = MessageDisplayer.ShowQuestionWithCancel(this, question);
                    if (answer == MessageBoxResult.Yes)
                    {
                        bool failed;
                        SaveConfiguration(out failed);
                        e.Cancel = failed;
                        return;
                    }
                    if (answer == MessageBoxResult.Cancel)
                    {
                        e.Cancel = true;
                    }
                }
            }
        }

		#endregion

        #region Eventos de estado e inicialización de la ventana

        /// <summary>
        /// Runs for a user close and for the forced close from OnConnectivityChanged. A forced
        /// close skips the save question and does not detach the tree and picker handlers.
        /// </summary>
        private void OnClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (this.closingForced == false)
            {
                this.ConfirmPendingChanges(e);
                if (e.Cancel == false)
                {
                    // The picker's configuration is cleared and both handlers detached only when
                    // the close goes ahead.
                    this.controllerPicker.Configuracion = null;
                    configurationTree.ValidationChanged -= OnValidationChanged;
                    controllerPicker.DeviceSelected -= OnDeviceSelected;
                }
            }
            // The input devices and the language subscription end with the window, also when it
            // is closed without asking.
            if (e.Cancel == false)
            {
                this.StopInputDevices();
                Translator.LanguageChanged -= OnStateChanged;
            }
        }

        private void OnLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // The monitor must exist before UpdateControlStates runs below, because UpdateTitle
            // reads it.
            this.connectivityMonitor = new ConnectivityMonitor(AppRuntime.Paths);
            this.connectivityMonitor.StatusChanged += OnConnectivityChanged;
            this.connectivityMonitor.StartPolling();
            configurationTree.SelectionChanged += OnSelectionChanged;
            configurationTree.Modified += OnConfigurationModified;               
            // A load failure only shows a message; start-up continues either way.
            LoadConfigurations();
            // LanguageChanged is subscribed before SetLanguage, so a change raised by that call
            // relabels the ribbon.
            Translator.LanguageChanged += OnStateChanged;            
            Translator.SetLanguage(AppRuntime.Settings.Language);
            this.UpdateControlStates();
            if (this.createConfigurationOnStart)
            {
                // Deferred through the dispatcher so the new-configuration start runs after Loaded
                // finishes and the window is fully initialised, rather than re-entering dialogs
                // from inside the Loaded handler.
                Application.Current.Dispatcher.BeginInvoke(new Action(StartNewConfiguration), new object[0]);
            }
        }

        private void OnStateChanged(object sender, LanguageChangedEventArgs e)
        {
            // Every language change relabels the ribbon, the message close button and the hint
            // label.
            RefreshRibbonMenu();
        }

        /// <summary>
        /// Re-reads every label from the translator; it is virtual so that derived windows can
        /// relabel their own controls as well.
        /// </summary>
        protected virtual void RefreshRibbonMenu()
        {
            appMenu.Label = AppRuntime.Translator.Labels[ConstantTable.GetValue(25136)];
            RibbonMenuHelper.RefreshApplicationMenu(appMenu);
            newMenuItem.Header = AppRuntime.Translator.Labels[ConstantTable.GetValue(25140)];
            openMenuItem.Header = AppRuntime.Translator.Labels[ConstantTable.GetValue(25144)];
            importMenuItem.Header = AppRuntime.Translator.Labels[ConstantTable.GetValue(25148)];
            exportMenuItem.Header = AppRuntime.Translator.Labels[ConstantTable.GetValue(25152)];
            exitMenuItem.Header = AppRuntime.Translator.Labels[ConstantTable.GetValue(25156)];
            mainTab.Header = AppRuntime.Translator.Labels[ConstantTable.GetValue(25160)];
            fileGroup.Header = AppRuntime.Translator.Labels[ConstantTable.GetValue(25164)];
            saveButton.Label = AppRuntime.Translator.Labels[ConstantTable.GetValue(25168)];
            editGroup.Header = AppRuntime.Translator.Labels[ConstantTable.GetValue(25172)];
            editButton.Label = AppRuntime.Translator.Labels[ConstantTable.GetValue(25176)];
            resetMappingsButton.Label = AppRuntime.Translator.Labels[ConstantTable.GetValue(25180)];
            deleteButton.Label = AppRuntime.Translator.Labels[ConstantTable.GetValue(25184)];
            viewGroup.Header = AppRuntime.Translator.Labels[ConstantTable.GetValue(25188)];
            monitorModeToggle.Label = AppRuntime.Translator.Labels[ConstantTable.GetValue(25192)];
            runModeToggle.Label = AppRuntime.Translator.Labels[ConstantTable.GetValue(25196)];
            designModeToggle.Label = AppRuntime.Translator.Labels[ConstantTable.GetValue(25200)];
            toolsGroup.Header = AppRuntime.Translator.Labels[ConstantTable.GetValue(25204)];
            editMappingButton.Label = AppRuntime.Translator.Labels[ConstantTable.GetValue(25208)];
            expandAllButton.Label = AppRuntime.Translator.Labels[ConstantTable.GetValue(25212)];
            closeButton.Content = AppRuntime.Translator.Labels[ConstantTable.GetValue(25216)];
            hintLabel.Content = AppRuntime.Translator.Labels[ConstantTable.GetValue(25220)];
        }

        private void OnConfigurationModified(object sender, System.EventArgs e)
        {
            // Any tree edit marks the configuration modified, which also refreshes the title.
            this.ConfiguracionModificada = true;
        }

        private void OnSelectionChanged(object sender, System.EventArgs e)
        {
            // The selection decides both the button states and the status line, and in design mode
            // the status line depends on the selected item's type.
            UpdateControlStates();
            UpdateStatusText();
        }

		private void OnConnectivityChanged(object sender, ConnectivityMonitor.StatusChangedEventArgs e)
        {
            // An invalid status closes the window without asking: closingForced makes OnClosing
            // skip ConfirmPendingChanges, and the window is hidden before Close.
            if (e.IsValid == false)
            {
                this.closingForced = true;
				this.Hide();
				this.Close();
            }
        }

        #endregion
        
        #region Cambios en las propiedades/dependencyobject/eventosobjeto de la ventana

        private void OnCloseMessagesClick(object sender, System.Windows.RoutedEventArgs e)
        {
           
            // The tree holds the validation messages; this only asks it to dismiss them.
            configurationTree.DismissMessages();
        }

       
        private void OnDeviceSelected(object sender, DeviceListView.DeviceSelectionEventArgs e)
        {
            // The picker's selection can change which buttons apply, so their states are
            // recomputed.
            UpdateControlStates();
        }

        private void OnValidationChanged(object sender, System.EventArgs e)
        {
            if (CurrentConfiguration != null)
            {
                // Does nothing without a configuration. Each device starts out marked unused, and
                // its name is recorded as inactive when the device found by Id in the tree's
                // Configuracion is not active.
                Dictionary<string, bool> inactiveDevices = new Dictionary<string, bool>();
                Dictionary<string, bool> deviceUsage = new Dictionary<string, bool>();
                List<string> inactiveNames = new List<string>();
                List<string> usedNames = new List<string>();
                string message;
                foreach (Core.Modelo.DispositivoEntrada device in CurrentConfiguration.DispositivosEntrada)
                {
                    deviceUsage[device.Nombre] = false;
                    if (!configurationTree.Configuracion.FindInputDevice(device.Id).IsActive)
                    {
                        inactiveDevices[device.Nombre] = true;
                        inactiveNames.Add(device.Nombre);
                    }
                }
                // A second pass marks a device used when the tree maps at least one control to its
                // Id. Example: devices A and B with two controls mapped to A give deviceUsage {A:
                // true, B: false} and usedNames [A].
                foreach (Core.Modelo.DispositivoEntrada device in CurrentConfiguration.DispositivosEntrada)
                {
                    if (configurationTree.Mappings.GetControls(device.Id).Count > 0)
                    {
                        deviceUsage[device.Nombre] = true;
                        usedNames.Add(device.Nombre);
                    }
                }
                controllerPicker.SetInactiveDevices(inactiveDevices);
                controllerPicker.SetDeviceUsage(deviceUsage);
                // Both lists are cleared so that each validation replaces the previous messages
                // instead of adding to them.
                warningMessages.Clear();
                errorMessages.Clear();
                if (inactiveNames.Count > 0)
                {
                    // Inactive device names are joined with a table separator, trimmed, and placed
                    // into the translated warning format.
                    message = string.Format(AppRuntime.Translator.Labels[ConstantTable.GetValue(25504)], string.Join(StringTable.GetString(100321), inactiveNames).Trim());
                    warningMessages.Add(message);
                }
                // Unlike the message shown after a save, these warnings come from checked tags the
                // tree has not accepted, and each such tag needs an entry in ConfigDescriptions.
                foreach (string tag in configurationTree.CheckedTags)
                {
                    if (!configurationTree.AcceptedTags.Contains(tag))
                    {
                        warningMessages.Add(ConfigDescriptions[tag]);
                    }
                }
                foreach (string error in configurationTree.Errors)
                {
                    // Every error except the TagEnvioActivoAsumiendoControles key must have a
                    // ConfigLabels entry, otherwise the indexer throws.
                    if (error != Core.Modelo.Configuracion.TagEnvioActivoAsumiendoControles)
                    {
                        errorMessages.Add(ConfigLabels[error]);
                    }
                }
                // The used-devices line is emptied and hidden first, and shown again only when
                // some device is used.
                usedDevicesText.Inlines.Clear();
                usedDevicesText.Visibility = Visibility.Collapsed;
                if (usedNames.Count > 0)
                {
                    string usedMessage = string.Format(AppRuntime.Translator.Labels[ConstantTable.GetValue(25516)], string.Join(StringTable.GetString(100321), usedNames).Trim());
                    AppendFormattedText(usedMessage, usedDevicesText);
                    usedDevicesText.Visibility = Visibility.Visible;
                }
                UpdateWarnings();
                UpdateErrors();
            }
        }

        #endregion

        #region Métodos auxiliares

        /// <summary>
        /// Replaces the status line with the message for the current mode and selection; a null
        /// message leaves the line empty.
        /// </summary>
        private void UpdateStatusText()
        {
            var txtModo = GetStatusMessage();
            statusText.Inlines.Clear();
            AppendFormattedText(txtModo, statusText);
             
        }

		/// <summary>
		/// Returns null in two cases: outside design mode once activated and in a mode other than
		/// run or none, such as monitor; and for a MappedControl inside a ControlPanel that is
		/// neither its primary nor its secondary control. The type tests run in order and the first
		/// match wins.
		/// </summary>
		protected virtual string GetStatusMessage()
		{
			string message = null;

            if (this.mode != EditorMode.MODO_DISENIO)
            {
                if (this.activated == false)
                {
                    message = AppRuntime.Translator.Labels[ConstantTable.GetValue(25580)];

                }
                else if (this.mode == EditorMode.MODO_REPRODUCCION)
                {
                    message = AppRuntime.Translator.Labels[ConstantTable.GetValue(25588)];


                }
                else if (this.mode == EditorMode.MODO_NINGUNO)
                {
                    message = AppRuntime.Translator.Labels[ConstantTable.GetValue(25592)];
                }
            }
            else
            {
                var selectedItem = this.configurationTree.SelectedItem;
                if (selectedItem == null)
                {
                    message = AppRuntime.Translator.Labels[ConstantTable.GetValue(25596)];
                }
                else if (selectedItem is SliderControl)
                {
                    message = AppRuntime.Translator.Labels[ConstantTable.GetValue(25600)];
                }
                else if (selectedItem is ButtonControl)
                {
                    message = AppRuntime.Translator.Labels[ConstantTable.GetValue(25604)];
                }
                else if (selectedItem is MappedControl)
                {
                    // A MappedControl's message depends on its ControlPanel ancestor; with no such
                    // ancestor it gets a separate message.
                    ControlPanel parentPanel = VisualTreeExtensions.FindAncestor<ControlPanel>(selectedItem);
                    if (parentPanel != null)
                    {
                        if (parentPanel.primaryControl == selectedItem)
                        {
                            message = AppRuntime.Translator.Labels[ConstantTable.GetValue(25608)];
                        }
                        else if (parentPanel.secondaryControl == selectedItem)
                        {
                            message = AppRuntime.Translator.Labels[ConstantTable.GetValue(25612)];
                        }
                    }
                    else
                    {
                        message = AppRuntime.Translator.Labels[ConstantTable.GetValue(25616)];
                    }
                }
                else
                {
                    // Other item types yield an empty string, which AppendFormattedText renders as
                    // one empty run.
                    message = string.Empty;
                }
            }

            return message;
        }

        /// <summary>
        /// Splits on either of two marker strings and alternates plain and bold runs. Example: with
        /// a marker before and after B in "A B C", the parts are "A ", "B" and " C", and only B is
        /// bold. A single unmatched marker makes the rest of the text bold, and null adds nothing.
        /// </summary>
        private void AppendFormattedText(String formattedText, System.Windows.Controls.TextBlock target)
        {
            if (formattedText == null)
            {
                return;
            }
            string[] parts = formattedText.Split(new[] { StringTable.GetString(100326), StringTable.GetString(100333) }, StringSplitOptions.None);
            for (int i = 0; i < parts.Length; i += 1)
            {
                if (i % 2 == 0)
                {
                    target.Inlines.Add(new Run(parts[i]));
                }
                else
                {
                    var bold = new Bold();
                    bold.Inlines.Add(new Run(parts[i]));
                    target.Inlines.Add(bold);
                }
            }
        }

        /// <summary>
        /// Clears the target, then appends each message with a LineBreak between messages and none
        /// before the first; an empty list leaves the target empty.
        /// </summary>
        private void ShowMessages(List<string> messages, System.Windows.Controls.TextBlock target)
        {
            target.Inlines.Clear();
            var index = 0;
            while (index < messages.Count)
            {
                if (index > 0)
                {
                    target.Inlines.Add(new LineBreak());
                }
                AppendFormattedText(messages[index], target);                
                index += 1;
            }
        }

        private void UpdateWarnings()
        {
            this.ShowMessages(this.warningMessages, this.warningText);
            // The warning border shows only when at least one warning was collected.
            warningBorder.Visibility = BoolConversions.ToVisibility((this.warningMessages.Count > 0));
        }

        private void UpdateErrors()
        {
            this.ShowMessages(this.errorMessages, this.errorText);
            // The error text shows only when at least one error has a label.
            this.errorText.Visibility = BoolConversions.ToVisibility((this.errorMessages.Count > 0));
            // The border follows the total error count, so it can show even when the only error is
            // the TagEnvioActivoAsumiendoControles key, which has no text in errorText.
            this.errorBorder.Visibility = BoolConversions.ToVisibility((configurationTree.Errors.Count > 0));            
        }

        #endregion

        #region Comandos relacionados con la ventana

        /// <summary>
        /// OnLoaded queues this only when createConfigurationOnStart is set. It goes through
        /// OnSaveClick, so an override of that handler also applies here.
        /// </summary>
        private void StartNewConfiguration()
        {
            {
                // Starting this way goes straight into the create flow, which first asks about
                // pending changes and then shows the settings dialog.
                this.OnSaveClick(this, new System.Windows.RoutedEventArgs());

            }

        }

        #endregion

       
    }
}
