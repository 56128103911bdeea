/*
 * Hosts the MIDI configuration editor window, which adds a command that creates default
 * configurations for the loaded controllers. The constructor wires the ribbon and the labels. The
 * Loaded handler then loads the controller list, and may queue the creation command at once. That
 * command shows a selection dialog filled with controller names. It refuses any selected name that
 * already exists, then builds, adds and saves a configuration for each remaining name.
 */
using Core.Modelo;
using SolvoTra.ModeloV1;
using System;
using System.ComponentModel;
using System.Windows;

namespace App.Midi
{
    
    public partial class ConfigurationEditorWindow : ConfigurationEditorWindowBase
    {
        /// <summary>
        /// When true, OnLoaded starts the creation command on its own once the window has loaded.
        /// </summary>
        private bool offerControllerConfigurations;

        public ConfigurationEditorWindow(bool createConfigurationOnStart = false, bool offerControllerConfigurations = false) :base( createConfigurationOnStart)
        {
            InitializeComponent();

            // In the designer, the constructor stops after InitializeComponent, so no ribbon
            // wiring, labels or Loaded handler are set up.
            if (DesignerProperties.GetIsInDesignMode(this))
                return;

            this.offerControllerConfigurations = offerControllerConfigurations;

            InitializeRibbonControls(
                MainRibbon,
                AppMenu,
                OpenMenuItem,
                SaveMenuItem,
                PrintMenuItem,
                CloseMenuItem,
                ExitMenuItem,
                MainTab,
                FileGroup,
                NewButton,
                EditGroup,
                EditButton,
                DeleteButton,
                RefreshButton,
                ViewGroup,
                ShowActiveToggle,
                ShowAllToggle,
                ShowHiddenToggle,
                ToolsGroup,
                ToolButton,
                HelpButton,
                ControllerPicker,
                ProgressPanel,
                HintLabel,
                ModeBorder,
                CountText,
                ModeText,
                CloseButton,
                ConnectionBorder,
                ConnectionText,
                StatusBorder,
                StatusText);

            // Keys and texts come from lookup tables, so the label text follows the loaded
            // settings language. The base constructor already added the
            // TagErrorEsInactivoTieneControles label, so its text is replaced here rather than
            // added again.
            ConfigLabels.Add(StringTable.Get(19297), SettingsStore.Current.Labels[ConstantTable.Get(7416)]);
            ConfigLabels[Configuracion.TagErrorEsInactivoTieneControles] = SettingsStore.Current.Labels[ConstantTable.Get(7420)];

            // Controllers are loaded in this handler, not in the constructor, so the Run menu
            // state is decided once the window is actually shown.
            Loaded += OnLoaded;
        }

        /// <summary>
        /// Carga las controladoras y oculta la opción de ejecución si no hay ninguna.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Load must run before the count check below, because the check reads
            // ControllerConfig.Current.
            ControllerConfig.Load();

            // With no controllers, the Run item and its separator are hidden together, so no stray
            // separator is left behind.
            if (ControllerConfig.Current.Items.Count <= 0)
            {
                RunMenuItem.Visibility = Visibility.Collapsed;
                MenuSeparator.Visibility = Visibility.Collapsed;
            }

            if (offerControllerConfigurations)
            {
                // BeginInvoke queues the command on the dispatcher, so its modal dialog opens
                // after this Loaded handler returns rather than inside it.
                Application.Current.Dispatcher.BeginInvoke(new Action(OnDispatcherRun), new object[0]);
            }
        }

        protected override void RefreshRibbonMenu()
        {
            // The base refresh runs first, then the Run item's header is set from the current
            // labels.
            base.RefreshRibbonMenu();
            RunMenuItem.Header = SettingsStore.Current.Labels[ConstantTable.Get(7356)];
        }

        /// <summary>
        /// Crea las configuraciones por defecto de las controladoras seleccionadas y las guarda.
        /// </summary>
        private void OnRunClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // The same flag is first used for the "any controllers" check and later reused for
                // the name-clash check.
                bool esValido = ControllerConfig.Current.Items.Count > 0;

                if (!esValido)
                {
                    MessageBox.Show(this, SettingsStore.Current.Labels[ConstantTable.Get(7368)]);
                }
                else
                {
                    ConfigurationWindow ventanaConfiguracion = new ConfigurationWindow(this);
                    ventanaConfiguracion.Modo = ConfigurationWindow.ConfigurationMode.Standard;

                    // Every controller name is offered to the dialog, and whatever the dialog
                    // leaves in Configuraciones is taken as the selection.
                    foreach (Controladora controladora in ControllerConfig.Current.Items)
                    {
                        ventanaConfiguracion.Configuraciones.Add(controladora.Nombre);
                    }

                    if (ventanaConfiguracion.ShowDialog() == true)
                    {
                        esValido = true;

                        // The first selected name that matches an existing configuration shows a
                        // message and stops both loops. For example, selecting A and B while B
                        // already exists reports B, and no configuration is created.
                        foreach (string nombre in ventanaConfiguracion.Configuraciones)
                        {
                            foreach (Configuracion configuracion in AppRuntime.Model.Configurations)
                            {
                                if (nombre == configuracion.Nombre)
                                {
                                    string mensaje = string.Format(SettingsStore.Current.Labels[ConstantTable.Get(7384)], configuracion.Nombre);
                                    MessageBox.Show(this, mensaje);
                                    esValido = false;
                                }

                                if (!esValido)
                                {
                                    break;
                                }
                            }

                            if (!esValido)
                            {
                                break;
                            }
                        }

                        if (esValido)
                        {
                            DefaultActions acciones = AppRuntime.Settings as DefaultActions;

                            foreach (string nombre in ventanaConfiguracion.Configuraciones)
                            {
                                // A null result is turned into an exception, so it reaches the
                                // catch below and shows the generic error message.
                                Configuracion configuracion = acciones.BuildConfiguration(nombre);

                                if (configuracion != null)
                                {
                                    AppRuntime.Model.AddConfiguration(configuracion);
                                }
                                else
                                {
                                    throw new NullReferenceException();
                                }
                            }

                            // Save runs once, after all configurations have been added, and only
                            // if the dialog was accepted and no name clashed.
                            AppRuntime.Model.Save();
                            MessageBox.Show(this, SettingsStore.Current.Labels[ConstantTable.Get(7392)]);
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Any exception from the dialog, the build, the add or the save ends in this one
                // message, and the exception itself is dropped.
                MessageBox.Show(this, SettingsStore.Current.Labels[ConstantTable.Get(7396)]);
            }
        }

        /// <summary>
        /// Wraps OnRunClick in a parameterless method so that it can be passed as an Action to the
        /// dispatcher.
        /// </summary>
        private void OnDispatcherRun()
        {
            OnRunClick(this, new RoutedEventArgs());
        }
    }
}
