using System.Windows;
using Core.Modelo;

namespace App.Midi
{
    /// <summary>
    /// Lets the user pick one of the stored configurations to open.
    /// </summary>
    public partial class ConfigurationSelectionWindow : Window
    {
        public ConfigurationSelectionWindow(Window owner)
        {
            this.InitializeComponent();
            WindowLinkHelpers.LinkOwnedWindow(this, owner);
            this.ConfigurationList.ItemsSource = AppRuntime.Model.Configurations;
        }

        public Configuracion SelectedConfiguration
        {
            get { return this.ConfigurationList.SelectedItem as Configuracion; }
        }

        private void OnAcceptClick(object sender, RoutedEventArgs e)
        {
            if (this.ConfigurationList.SelectedItem != null)
            {
                this.DialogResult = true;
            }
        }
    }
}
