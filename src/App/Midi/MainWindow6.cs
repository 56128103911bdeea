/*
 * Shows a window with one of three panels (retry, download or error), chosen from a licence state,
 * and lets the user activate, run a background check or pick a Stable or Beta channel. The licence
 * constructor picks the first panel through Modo. On Loaded, the language is applied, the texts
 * are filled in and the toggles are set. A check click resets the shared result field, starts a
 * BackgroundWorker whose DoWork writes that field, and blocks on a modal dialog.
 * RunWorkerCompleted closes that dialog and acts on the result. Both successful paths open the
 * settings window and close this one.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Windows;
using System.Windows.Controls;

namespace App.Midi
{
    public partial class MainWindow6 : System.Windows.Window
    {
        /// <summary>
        /// Assigned only in the licence constructor. DoWork calls it on the worker thread, so a
        /// check run on a window built with the parameterless constructor has no client.
        /// </summary>
        UpdateClient cliente;
        /// <summary>
        /// Created for each check. RunWorkerCompleted closes it, which lets ShowDialog in
        /// DetectarVersion_Click return.
        /// </summary>
        InstallDialog dialogoInstalacion;
        
        System.ComponentModel.BackgroundWorker IniciarParaDetectarVersion;
        /// <summary>
        /// Written by DoWork on the worker thread and read by RunWorkerCompleted on the UI thread.
        /// It is reset to Completed before each run, so it stays Completed when nothing sets it.
        /// </summary>
        Stage2 ResultadoIniciarParaDetectarVersion;

        public MainWindow6()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Picks the first panel: a key that has expired gives Failed, expiry on the client's
        /// channel gives Downloading, and anything else, including a null licence, gives Idle. For
        /// example, a licence with no key that has expired on the channel lands on Downloading.
        /// </summary>
        public MainWindow6(LicenseInfo pLicenciaPersonalizada )
            : this()
        {
            // Must be set before the channel check below reads cliente.Channel.
            cliente = AppRuntime.Paths;
            
            if (pLicenciaPersonalizada!=null)
            {
                if (pLicenciaPersonalizada.HasLicenseKey && pLicenciaPersonalizada.IsExpired)
                {
                    Modo = WindowMode.Failed;
                }
                else if (pLicenciaPersonalizada.IsExpiredOn(cliente.Channel))
                {
                    Modo = WindowMode.Downloading;
                }
                else
                {
                    Modo = WindowMode.Idle;
                }
            }
            else
            {
                Modo = WindowMode.Idle;
            }

            Loaded+= new RoutedEventHandler(EventosOpciones_Loaded);
        }
        /// <summary>
        /// The channel is restored from the saved Language before subscribing, so the initial
        /// toggle state comes from settings.
        /// </summary>
        void EventosOpciones_Loaded(object sender, RoutedEventArgs e)
        {
            Translator.SetLanguage(AppRuntime.Settings.Language);
            Translator.LanguageChanged += new LanguageChangedHandler(OnLanguageChanged);

            // Actualizar fills the texts and ActualizarCanal sets the toggles from
            // Translator.CurrentLanguage.
            Actualizar();
            ActualizarCanal();
        }
        /// <summary>
        /// A language change refreshes only the texts, not the channel toggles.
        /// </summary>
        void OnLanguageChanged(object sender, LanguageChangedEventArgs e)
        {
            Actualizar();
        }

        /// <summary>
        /// Rewrites every translated string and runs again on each language change. Four of them
        /// are format strings whose argument comes from a ConstantTable entry or the settings
        /// display name.
        /// </summary>
        void Actualizar()
        {
            Title = AppRuntime.Translator.GetString("Sequencer.Options.ProductProtected");

            statusLabel.Content = AppRuntime.Translator.GetString("Sequencer.Options.RegisteredTo");

            currentVersionText.Text = AppRuntime.Translator.GetString("Sequencer.Options.Expired");

            sizeText.Text = string.Format(AppRuntime.Translator.GetString("Sequencer.Options.Size"), (object)ConstantTable.Get(20780));

            progressText.Text = string.Format(AppRuntime.Translator.GetString("Sequencer.Options.Progress"), AppRuntime.Settings.DisplayName);

            progressLabel.Content = AppRuntime.Translator.GetString("Sequencer.Options.ProgressLabel");

            errorText.Text = string.Format(AppRuntime.Translator.GetString("Sequencer.Options.Error"), (object)ConstantTable.Get(20796));

            descriptionText.Text = string.Format(AppRuntime.Translator.GetString("Sequencer.Options.Description"), AppRuntime.Settings.DisplayName);

            downloadText.Text = AppRuntime.Translator.GetString("Sequencer.Options.Download");

            speedText.Text = AppRuntime.Translator.GetString("Sequencer.Options.Speed");

            footerLabel.Content = AppRuntime.Translator.GetString("Sequencer.Options.Footer");

            closeButton.Content = AppRuntime.Translator.GetString("Sequencer.Options.Close");
        }

        private void Cerrar_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Write-only. It collapses all three panels first, so a known value leaves exactly one
        /// panel visible and any other value leaves none. For example, Downloading shows only
        /// downloadPanel.
        /// </summary>
        public WindowMode Modo
        {
            set
            {
                errorPanel.Visibility = Visibility.Collapsed;
                retryPanel.Visibility = Visibility.Collapsed;
                downloadPanel.Visibility = Visibility.Collapsed;

                if (value == WindowMode.Idle)
                {
                    retryPanel.Visibility = Visibility.Visible;
                    return;
                }
                if (value == WindowMode.Downloading)
                {
                    downloadPanel.Visibility = Visibility.Visible;
                    return;
                }
                if (value == WindowMode.Failed)
                {
                    errorPanel.Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Acts only when the dialog returns true. ErrorActivar 0 opens the settings window and
        /// closes this one, and 2 switches to the error panel. Any other code, or a false or null
        /// result, leaves the window as it is.
        /// </summary>
        private void Activar_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            ActivationWindow activacion = new ActivationWindow((System.Windows.Window)this);
            activacion.ShowInTaskbar = false;

            activacion.ShowDialog();
            System.Nullable<bool> resultado = activacion.DialogResult;

            if (resultado == true)
            {
                if (activacion.ErrorActivar == 0)
                {
                    AppRuntime.Settings.CreateWindow(true).Show();
                    Close();
                }
                else if ((int)activacion.ErrorActivar == 2)
                {
                    Modo = WindowMode.Failed;
                }
            }
        }

        /// <summary>
        /// RunWorkerAsync must come before ShowDialog, because ShowDialog blocks this handler until
        /// RunWorkerCompleted closes the dialog.
        /// </summary>
        private void DetectarVersion_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            ResultadoIniciarParaDetectarVersion = Stage2.Completed;
            dialogoInstalacion = new InstallDialog((System.Windows.Window)this, AppRuntime.Translator.GetString("Sequencer.Options.Checking"));

            IniciarParaDetectarVersion = new System.ComponentModel.BackgroundWorker();
            IniciarParaDetectarVersion.DoWork += new System.ComponentModel.DoWorkEventHandler(IniciarParaDetectarVersion_DoWork);
            IniciarParaDetectarVersion.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(IniciarParaDetectarVersion_RunWorkerCompleted);
            IniciarParaDetectarVersion.RunWorkerAsync();

            dialogoInstalacion.ShowDialog();
        }

        /// <summary>
        /// Touches no UI elements; it only sets the result field. The result stays Completed unless
        /// the loaded licence has expired or an exception is caught.
        /// </summary>
        private void IniciarParaDetectarVersion_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            try
            {
                cliente.UploadReport(string.Empty);
                
                LicenseInfo licencia;
                // The return value is not checked, and licencia is read right after.
                cliente.TryLoadState(out licencia);
                
                if (licencia.IsExpired)
                {
                    ResultadoIniciarParaDetectarVersion = Stage2.Expired;
                }
            }
            catch (System.Net.WebException s)
            {
                // Any web failure counts as Error, unless the server answered with 404 Not Found,
                // which counts as Expired.
                ResultadoIniciarParaDetectarVersion = Stage2.Error;
                
                if(s.Response!=null)
                if(((HttpWebResponse)s.Response).StatusCode==
                HttpStatusCode.NotFound)
                    ResultadoIniciarParaDetectarVersion = Stage2.Expired;
            }
            catch (System.Exception)
            {
                // Catching everything here means the worker always finishes normally and the
                // outcome is carried only by the field.
                ResultadoIniciarParaDetectarVersion = Stage2.Error;
            }
        }
        /// <summary>
        /// Runs on the UI thread after DoWork. Closing the dialog first lets the blocked click
        /// handler return before any message box appears.
        /// </summary>
        private void IniciarParaDetectarVersion_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            dialogoInstalacion.Close();

            switch (ResultadoIniciarParaDetectarVersion)
            {
                case Stage2.Error:
                    
                    MessageBox.Show
                    (
                        this,
                        AppRuntime.Translator.GetString("MessageBox.UpdatingNotSupported.Body")
                    );
                    
                    break;
                case Stage2.Expired:
                    Modo = WindowMode.Failed;
                    break;
                default:
                    
                    // The translated message is the default. A non-null value under the same key
                    // in SettingsStore.Current replaces it, and either one is formatted with a
                    // ConstantTable entry.
                    string Mensaje= AppRuntime.Translator.GetString("Application.SD.New.Message");
                    
                    if(SettingsStore.Current.GetString("Application.SD.New.Message") != null)
                        Mensaje = SettingsStore.Current.GetString("Application.SD.New.Message");


                    MessageBox.Show
                    (
                        this,
                        string.Format(Mensaje, (object)ConstantTable.Get(20928))
                    );

                    // Same exit as a successful activation: open the settings window, then close
                    // this one.
                    AppRuntime.Settings.CreateWindow(true).Show();
                    Close();
                    break;
            }
        }

        private void IrAMisCompras_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Escapes the Settings.Version string as a URI and hands it to the shell to open.
            System.Diagnostics.Process.Start(Uri.EscapeUriString(AppRuntime.Settings.Version));
        }

        /// <summary>
        /// The channel label is written to Language and saved at once, so the choice persists
        /// without closing the window.
        /// </summary>
        private void CanalEstable_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Order matters: set the translator, store its name in Language, save, then refresh
            // the toggles from the new value.
            Translator.CurrentLanguage = InterfaceLanguage.Stable;
            AppRuntime.Settings.Language = Translator.GetLanguageName();
            AppRuntime.Settings.SaveSettings();
            
            ActualizarCanal();
        }
        private void CanalBeta_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Translator.CurrentLanguage = InterfaceLanguage.Beta;
            AppRuntime.Settings.Language = Translator.GetLanguageName();
            AppRuntime.Settings.SaveSettings();

            ActualizarCanal();
        }

        /// <summary>
        /// When the value is Stable or Beta, exactly one toggle is checked; for any other value,
        /// neither is.
        /// </summary>
        void ActualizarCanal()
        {
            autoUpdateToggle.IsChecked = Translator.CurrentLanguage == InterfaceLanguage.Stable;
            betaToggle.IsChecked = Translator.CurrentLanguage == InterfaceLanguage.Beta;
        }

        public enum WindowMode : int
        {
            Idle = 0,
            Downloading = 1,
            Failed = 2,
        }
    }
}
