/*
 * Dialog that takes a license key, checks it locally, then sends it through
 * updateClient.UploadReport on a BackgroundWorker while a modal InstallDialog shows progress. The
 * worker records the outcome as a Stage2 value in activationError. The completion handler closes
 * the progress dialog, picks a translated message from that value, and in some cases closes this
 * window with DialogResult true. Callers read the outcome through ErrorActivar and can suppress
 * the expired-license message through MostrarErrorLicenciaCaducada.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Windows;

namespace App.Midi
{
    public partial class ActivationWindow : Window
    {
        private UpdateClient updateClient;

        private InstallDialog processingDialog;

        private BackgroundWorker worker;

        private Stage2 activationError;

        private bool showExpiredLicenseError;

        public ActivationWindow()
        {
            // Defaults to true, so a LicenseExpired outcome shows its message unless the caller
            // turns this off.
            this.showExpiredLicenseError = true;
            this.InitializeComponent();
            this.updateClient = AppRuntime.Paths;
            this.Loaded += new System.Windows.RoutedEventHandler(this.OnLoaded);
        }

        public ActivationWindow(Window owner)
            : this()
        {
            this.Owner = owner;
        }

        /// <summary>
        /// When false, a LicenseExpired outcome closes the window with DialogResult true and resets
        /// the outcome to None instead of showing the message.
        /// </summary>
        internal bool MostrarErrorLicenciaCaducada
        {
            get { return showExpiredLicenseError; }
            set { showExpiredLicenseError = value; }
        }

        /// <summary>
        /// Outcome of the latest attempt; it is reset to None when each attempt starts.
        /// </summary>
        internal Stage2 ErrorActivar
        {
            get
            {
                return activationError;
            }
        }

        private void OnLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            ApplyTexts();
        }

        private void ApplyTexts()

        {
            this.Title = AppRuntime.Translator.GetString(ConstantesStrings.TextoVentanaLicencia);
            TitleLabel.Content = AppRuntime.Translator.GetString(ConstantesStrings.labelHasta);
            MessageLabel.Content = AppRuntime.Translator.GetString(ConstantesStrings.labelIntroduzcaCodigo);
            ActivateButton.Content = AppRuntime.Translator.GetString(ConstantesStrings.btnActivar);
            CloseButton.Content = AppRuntime.Translator.GetString(ConstantesStrings.btnCancelar);
        }

        /// <summary>
        /// Whitespace-only input trims to empty and gets errorCodigoInvalido; otherwise the trimmed
        /// length must equal ConstantesLicencias.LongitudCodigo. Returns true only when no message
        /// was shown.
        /// </summary>
        private bool ValidateLicenseKey()
        {
            string tituloError = null;
            string licenseKey = LicenseKeyTextBox.Text.Trim();
            if (string.IsNullOrEmpty(licenseKey))
            {
                tituloError = AppRuntime.Translator.GetString(ConstantesStrings.errorCodigoInvalido);
            }
            else if (licenseKey.Length != ConstantesLicencias.LongitudCodigo)
            {
                tituloError = AppRuntime.Translator.GetString(ConstantesStrings.errorCodigoNoCoincide);
            }
            if (tituloError != null)
            {
                MessageBoxResult mr = MessageBox.Show(this, tituloError);
            }
            return tituloError == null;
        }

        private void ActivateButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (ValidateLicenseKey())
            {
                // Cleared first so a failure from an earlier attempt does not carry into this one.
                this.activationError = Stage2.None;
                processingDialog = new InstallDialog(this, AppRuntime.Translator.GetString(ConstantesStrings.MessageContratandoServidor));
                this.worker = new BackgroundWorker();
                worker.DoWork += new DoWorkEventHandler(Worker_DoWork);
                worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(Worker_RunWorkerCompleted);
                // Trimmed the same way as in ValidateLicenseKey, so the worker receives the key
                // that passed validation.
                string licenseKey = LicenseKeyTextBox.Text.Trim();
                worker.RunWorkerAsync(licenseKey);
                // Blocks this handler until Worker_RunWorkerCompleted closes the progress dialog.
                bool? dialogResult = processingDialog.ShowDialog();
            }
        }

        /// <summary>
        /// Runs off the UI thread and touches no controls; its only result is the value left in
        /// activationError.
        /// </summary>
        private void Worker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs args)
        {
            try
            {
                updateClient.UploadReport((string)args.Argument);
            }
            catch (WebException e)
            {
                // Default for any WebException; it stays when there is no response or the status
                // is neither 400 nor 500.
                this.activationError = Stage2.ConnectionError;
                if (e.Response != null)
                {
                    if ((int)((HttpWebResponse)e.Response).StatusCode == 400)
                    {
                        // The body has "Error: " and two table strings removed before it is split
                        // into lines.
                        string respuesta = new StreamReader(e.Response.GetResponseStream()).ReadToEnd()
                            .Replace("Error: ", "")
                            .Replace(StringTable.Get(39952), "")
                            .Replace(StringTable.Get(39955), "");
                        string[] resList = respuesta.Split(new Char[] { '\n' });
                        // Only an exact two-line body matching both constants counts as
                        // NoSerialNumber; a trailing newline, for example, yields three entries
                        // and falls to InvalidRequest.
                        if (resList.Length == 2
                            && resList[0].Equals(ConstantesStrings.NoPlacaSerial)
                            && resList[1].Equals(ConstantesStrings.PaginaWebWindowsXP))
                        {
                            this.activationError = Stage2.NoSerialNumber;
                        }
                        else
                        {
                            this.activationError = Stage2.InvalidRequest;
                        }
                    }
                    else if ((int)((HttpWebResponse)e.Response).StatusCode == 500)
                    {
                        this.activationError = Stage2.ServerError;
                    }
                }
            }
            catch (Exception)
            {
                // Any non-web failure, including a bad cast of the argument, is reported the same
                // way as a lost connection.
                this.activationError = Stage2.ConnectionError;
            }
        }

        /// <summary>
        /// Raised on the UI thread, so it can show message boxes and close windows directly.
        /// </summary>
        private void Worker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // Closing the dialog first lets ShowDialog in ActivateButton_Click return.
            processingDialog.Close();

            if (activationError == Stage2.ContractNotFound)
            {
                MessageBoxResult mr = MessageBox.Show(this, AppRuntime.Translator.GetString(ConstantesStrings.errorContratarInexistente));
            }
            else if (activationError == Stage2.ActivationFailed)
            {
                MessageBoxResult mr = MessageBox.Show(this, AppRuntime.Translator.GetString(ConstantesStrings.errorActivar));
            }
            else if (activationError == Stage2.ExternalServerError)
            {
                MessageBoxResult mr = MessageBox.Show(this, AppRuntime.Translator.GetString(ConstantesStrings.errorActivarServidorExterno));
            }
            else if (activationError == Stage2.LicenseExpired)
            {
                if (MostrarErrorLicenciaCaducada)
                {
                    MessageBoxResult mr = MessageBox.Show(this, AppRuntime.Translator.GetString(ConstantesStrings.errorLicenciaCaducada));
                }
                else
                {
                    // Success with the expired state cleared, so callers reading ErrorActivar see
                    // None.
                    DialogResult = true;
                    activationError = Stage2.None;
                    this.Close();
                }
            }
            else
            {
                // Any value not matched above, None included, shows this message and closes the
                // window with DialogResult true.
                MessageBoxResult mr = MessageBox.Show(this, AppRuntime.Translator.GetString(ConstantesStrings.errorActivacionServidorContrata));
                DialogResult = true;
                this.Close();
            }
        }
    }
}
