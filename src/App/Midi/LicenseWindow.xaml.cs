/*
 * Shows the license key and expiry date read from saved state, and lets the user run a status
 * report in the background while a modal progress dialog is shown. ShowLicenseInfo assigns MeUp
 * from AppRuntime.Paths during Loaded, and GetIt and the worker then use that same instance. The
 * worker records its outcome in _errorDevolver, and the completion handler reads it after the
 * worker finishes to pick which message to show.
 */
using System;
using System.ComponentModel;
using System.Windows;

namespace App.Midi
{
    /// <summary>
    /// Interaction logic for LicenseWindow.xaml
    /// </summary>
    public partial class LicenseWindow : Window
    {
        UpdateClient MeUp;
        ConnectivityMonitor _monitor;
        InstallDialog _progWindow;
        BackgroundWorker _worker;
        /// <summary>
        /// Outcome of the last status report: None on success, Warning for an HTTP 404, Error for
        /// any other failure.
        /// </summary>
        Stage2 _errorDevolver;

        public LicenseWindow()
        {
            InitializeComponent();
        }

        public LicenseWindow(Window owner, ConnectivityMonitor monitor)
            : this()
        {
            this.Owner = owner;
            _monitor = monitor;

            Loaded += Window_Loaded;
        }

        internal Stage2 ErrorDevolver
        {
            get { return _errorDevolver; }
        }

        void Window_Loaded(object sender, RoutedEventArgs e)
        {
            ApplyTexts();
            ShowLicenseInfo();
        }

        /// <summary>
        /// Does nothing when TryLoadState returns anything other than 0, so the labels keep their
        /// current content.
        /// </summary>
        void ShowLicenseInfo()
        {
            LicenseInfo info = null;
            MeUp = AppRuntime.Paths;
            if (MeUp.TryLoadState(out info) == 0)
            {
                // The license key goes into expiryLabel, and the date goes into expiryValueLabel.
                expiryLabel.Content = info.LicenseKey;
                DateTime? expiry = info.ExpiryDate;
                if (expiry.HasValue)
                {
                    expiryValueLabel.Content = string.Format("{0}", (object)info.ExpiryDate);
                    hintLabel.Visibility = Visibility.Collapsed;
                    expiryValueLabel.Visibility = Visibility.Visible;
                    // The busy indicator appears only when an expiry date exists, and it shows the
                    // status from the monitor passed to the constructor.
                    busyIndicator.SetDismissed(false);
                    busyIndicator.IsEnabled = true;
                    busyIndicator.ApplyStatus(_monitor);
                    return;
                }
                // With no expiry date, the hint replaces both the date and the indicator.
                busyIndicator.Visibility = Visibility.Collapsed;
                hintLabel.Visibility = Visibility.Visible;
                expiryValueLabel.Visibility = Visibility.Collapsed;
            }
        }

        void ApplyTexts()
        {
            Title = Properties.Resources.UpdateWindowTitle;
            headerLabel.Content = Properties.Resources.UpdateWindowHeader;
            detailLabel.Content = Properties.Resources.UpdateWindowDetail;
            hintLabel.Content = Properties.Resources.UpdateWindowHint;
            checkButton.Content = Properties.Resources.UpdateWindowCheck;
            closeButton.Content = Properties.Resources.UpdateWindowClose;
        }

        void GetIt()
        {
            // Reset so that the outcome of an earlier run does not carry into this one.
            _errorDevolver = Stage2.None;
            _progWindow = new InstallDialog(this, Properties.Resources.UpdateWindowChecking);
            _worker = new BackgroundWorker();
            _worker.DoWork += worker_DoWork;
            _worker.RunWorkerCompleted += _worker_RunWorkerCompleted;

            LicenseInfo info;
            // The report runs only when saved license state loads; otherwise the no-license
            // message is shown.
            if (MeUp.TryLoadState(out info) == 0)
            {
                _worker.RunWorkerAsync();
                // ShowDialog blocks until the completion handler closes the progress dialog.
                _progWindow.ShowDialog();
                return;
            }

            MessageBox.Show(this, Properties.Resources.UpdateWindowNoLicense);
        }

        void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                MeUp.SendStatusReport();
            }
            catch (System.Net.WebException w)
            {
                // A 404 response counts as a Warning and leads to the offline message; any other
                // web failure counts as an Error.
                if (w.Response != null && ((System.Net.HttpWebResponse)w.Response).StatusCode == 
                    System.Net.HttpStatusCode.NotFound)
                    _errorDevolver = Stage2.Warning;
                else
                    _errorDevolver = Stage2.Error;
            }
            catch (Exception)
            {
                _errorDevolver = Stage2.Error;
            }
        }

        void _worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Closing the progress dialog releases the ShowDialog call in GetIt.
            _progWindow.Close();

            if (_errorDevolver == Stage2.Warning)
            {
                MessageBoxResult result = MessageBox.Show(this, Properties.Resources.UpdateWindowOffline);
            }
            else if (_errorDevolver == Stage2.Error)
            {
                MessageBoxResult result = MessageBox.Show(this, Properties.Resources.UpdateWindowFailed);
            }
            else
            {
                // On success the labels are reloaded from saved state, and setting DialogResult to
                // true closes this window.
                ShowLicenseInfo();
                MessageBoxResult result = MessageBox.Show(this, Properties.Resources.UpdateWindowDownloaded);

                DialogResult = true;
                Close();
            }
        }

        private void Update_Click(object sender, RoutedEventArgs e)
        {
            GetIt();
        }

        private void Close_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes a window that was opened with ShowDialog.
            DialogResult = false;
        }
    }
}
