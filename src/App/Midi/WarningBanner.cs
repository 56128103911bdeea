namespace App.Midi
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;

    public partial class WarningBanner : UserControl
    {
        private bool dismissed;

        private ConnectivityMonitor monitor;

        private bool warningAlwaysVisible;

        /// <summary>
        /// Registers for state changes only at runtime; in the designer the constructor stops after
        /// building the visual tree.
        /// </summary>
        public WarningBanner()
        {
            this.InitializeComponent();
            if (DesignerProperties.GetIsInDesignMode(this))
            {
                return;
            }
            this.Loaded += new RoutedEventHandler(this.OnLoaded);
        }

        public bool WarningSiempreVisible
        {
            get
            {
                return this.warningAlwaysVisible;
            }
            set
            {
                this.warningAlwaysVisible = value;
                // The note is collapsed, not hidden, so it takes no space in the layout when the
                // flag is off.
                alwaysVisibleText.Visibility = (value ? Visibility.Visible : Visibility.Collapsed);
            }
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Texts are refilled whenever the label state changes, so a language switch shows
            // without reloading the control.
            Translator.LanguageChanged += new LanguageChangedHandler(this.OnSettingsChanged);
            this.RefreshTexts();
        }

        private void OnSettingsChanged(object sender, LanguageChangedEventArgs e)
        {
            this.RefreshTexts();
        }

        public void SetDismissed(bool dismissed = true)
        {
            this.dismissed = dismissed;
        }

        private void RefreshTexts()
        {
            // Before the first ApplyStatus call there is no monitor; only the two link captions
            // and the status label get filled.
            if (this.monitor != null)
            {
                if (this.monitor.CurrentState != null)
                {
                    if (!this.monitor.CurrentState.HasLicenseKey)
                    {
                        string format = AppRuntime.Translator.Labels[ConstantTable.Get(20340)];
                        // When the stored label set matches this entry, its own format replaces
                        // the translated one. The format receives the account id as {0}.
                        if (StringEquality.AreEqual(SettingsStore.Current.Labels, ConstantTable.Get(20344)))
                        {
                            format = SettingsStore.Current.Labels[ConstantTable.Get(20348)];
                        }
                        primaryText.Text = string.Format(format, (object)this.monitor.CurrentState.LicenseKey);
                    }
                }
                if (this.monitor.CurrentState != null)
                {
                    DateTime? expiration = this.monitor.CurrentState.ExpiryDate;
                    if (expiration.HasValue)
                    {
                        secondaryText.Text = AppRuntime.Translator.Labels[ConstantTable.Get(20352)];
                    }
                }
            }
            ((Run)primaryLink.Inlines.FirstInline).Text = AppRuntime.Translator.Labels[ConstantTable.Get(20356)];
            ((Run)secondaryLink.Inlines.FirstInline).Text = AppRuntime.Translator.Labels[ConstantTable.Get(20360)];
            statusLabel.Content = AppRuntime.Translator.Labels[ConstantTable.Get(20364)];
        }

        public void ApplyStatus(ConnectivityMonitor state)
        {
            // The primary notice hides only when the connection is up and the user has dismissed
            // it; either condition alone keeps it visible.
            primaryBorder.Visibility = (state.IsConnected && this.dismissed) ? Visibility.Collapsed : Visibility.Visible;
            // Once exit confirmation is turned off, the secondary notice stays collapsed unless it
            // is forced always visible.
            secondaryBorder.Visibility = ((!AppRuntime.Settings.ConfirmOnExit || this.warningAlwaysVisible) && !state.IsConnected && state.IsMetered && !state.IsLimited)
                ? Visibility.Visible
                : Visibility.Collapsed;
            // The monitor is stored before RefreshTexts runs, so the texts are built from this
            // state.
            this.monitor = state;
            this.RefreshTexts();
        }

        private void OpenButton_Click(object sender, RoutedEventArgs e)
        {
            Process.Start(new ProcessStartInfo(AppRuntime.Settings.Version));
        }

        private void PrimaryLink_Click(object sender, RoutedEventArgs e)
        {
            string format = AppRuntime.Translator.Labels[ConstantTable.Get(20384)];
            string message;
            // Expects ApplyStatus to have run with a state that has an expiration date; .Value
            // throws when it is empty.
            DateTime? expiration = this.monitor.CurrentState.ExpiryDate;
            message = string.Format(format, (object)expiration.Value);
            MessageBox.Show(Window.GetWindow(this), message);
        }

        private void SecondaryLink_Click(object sender, RoutedEventArgs e)
        {
            // Saving the setting keeps the secondary notice collapsed on later ApplyStatus calls,
            // including after a restart.
            AppRuntime.Settings.ConfirmOnExit = false;
            AppRuntime.Settings.SaveSettings();
            secondaryBorder.Visibility = Visibility.Collapsed;
        }
    }
}
