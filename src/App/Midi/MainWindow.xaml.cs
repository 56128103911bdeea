/*
 * Fills the window title, text blocks, checkbox and button with labels from SettingsStore.Current
 * once the window has loaded. On closing, it may write AutoStart to the settings and save them,
 * depending on the checkbox state. The Close button only calls Close, so it passes through the
 * same closing check as any other way of shutting the window.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace App.Midi
{
    /// <summary>
    /// Defines the Main Window class
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            //-------------------------------------------------------------------
            InitializeComponent();
            //-------------------------------------------------------------------
            this.Loaded += new RoutedEventHandler(MainWindow_Loaded);
            //-------------------------------------------------------------------
            this.Closing += new System.ComponentModel.CancelEventHandler(MainWindow_Closing);
            //-------------------------------------------------------------------
        }

        void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            ApplyTexts();
        }
        void MainWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // IsChecked is a nullable bool, so an indeterminate checkbox never equals the flag and
            // nothing is saved.
            if (EnabledCheckBox.IsChecked == (ConstantTable.GetInt32(5536) != 0))
            {
                // The cast throws if AppRuntime.Settings is not a DefaultActions instance.
                DefaultActions settings = (DefaultActions)AppRuntime.Settings;
                settings.AutoStart = ConstantTable.GetInt32(5540) != 0;
                // Save The Settings
                settings.SaveSettings();
            }
        }

        void ApplyTexts()
        {
            //-------------------------------------------------------------------
            // Add The Window Title
            this.Title = SettingsStore.Current.Labels[ConstantTable.GetInt32(5544)];
            //-------------------------------------------------------------------
            // Set The TextBlock Text
            TitleTextBlock.Text = SettingsStore.Current.Labels[ConstantTable.GetInt32(5548)];
            SubtitleTextBlock.Text = SettingsStore.Current.Labels[ConstantTable.GetInt32(5552)];
            FooterTextBlock.Text = SettingsStore.Current.Labels[ConstantTable.GetInt32(5556)];
            //-------------------------------------------------------------------
            // Set The Checkbox
            EnabledCheckBox.Content = SettingsStore.Current.Labels[ConstantTable.GetInt32(5560)];
            CloseButton.Content = SettingsStore.Current.Labels[ConstantTable.GetInt32(5564)];
            //-------------------------------------------------------------------
        }

        void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            // Close raises Closing, so MainWindow_Closing runs its settings check before the
            // window goes away.
            this.Close();
        }
    }
}
