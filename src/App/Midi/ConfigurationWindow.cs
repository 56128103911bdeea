/*
 * Shows a list of configuration names in a dialog and, when accepted, hands every listed name back
 * through Configuraciones. The owner constructor hooks Loaded, and OnLoaded fills the list from
 * the caller's names or from the model, depending on Modo. It then sets the translated texts and
 * keeps them current when the language changes.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace App.Midi
{
    public partial class ConfigurationWindow : System.Windows.Window
    {
        public enum ConfigurationMode
        {
            Standard = 0,
            Extended = 1,
        };

        /// <summary>
        /// Holds the caller's names until the window loads, and the accepted names after the accept
        /// button is clicked.
        /// </summary>
        private List<string> configurations = new List<string>();
        private ConfigurationMode mode;

        public ConfigurationMode Modo
        {
            get { return this.mode; }
            set { this.mode = value; }
        }

        public List<string> Configuraciones
        {
            get { return this.configurations; }
            set { this.configurations = value; }
        }

        public ConfigurationWindow()
        {
            this.InitializeComponent();
        }
        /// <summary>
        /// Modo and Configuraciones must be set before the window loads, because OnLoaded reads
        /// both at that point.
        /// </summary>
        public ConfigurationWindow(Window owner)
            : this()
        {
            this.Owner = owner;
            this.Loaded += new System.Windows.RoutedEventHandler(this.OnLoaded);
        }

        void OnLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Extended mode ignores Configuraciones and lists every configuration in the model, by
            // its name.
            if (this.mode == ConfigurationMode.Extended)
                ConfigurationList.ItemsSource = AppRuntime.Model.Configurations.Select(configuracion => configuracion.Nombre).ToList();

            else
            {
                // Copy the caller's list before replacing it, because the copy is what gets shown.
                // A fresh field means a cancelled dialog leaves Configuraciones empty, while the
                // caller's own list keeps its entries.
                var items = new List<string>(configurations);
                configurations = new List<string>();
                ConfigurationList.ItemsSource = items;
            }

            // Re-running UpdateTexts on each language change keeps the title and button labels in
            // the current language while the dialog is open.
            Translator.LanguageChanged += new LanguageChangedHandler(OnStateChanged);
            UpdateTexts();
        }

        void OnStateChanged(object sender, LanguageChangedEventArgs e)
        {
            UpdateTexts();
        }

        void UpdateTexts()
        {
            // Standard picks the assign title; Extended picks the unassign title.
            if (this.mode == ConfigurationMode.Standard)
                this.Title = AppRuntime.Translator.GetString("EjecucionConfiguracionesDialogo.Titulo.Asignar");
            
            else if (this.mode == ConfigurationMode.Extended)
                this.Title = AppRuntime.Translator.GetString("EjecucionConfiguracionesDialogo.Titulo.Desasignar");
            
            // Both button labels are the same in either mode; only the title depends on Modo.
            AcceptButton.Content = AppRuntime.Translator.GetString("EjecucionConfiguracionesDialogo.Btn.SeleccionarTodo");
            CancelButton.Content = AppRuntime.Translator.GetString("EjecucionConfiguracionesDialogo.Btn.CancelarSeleccion");

        }

        void OnAcceptClick(object sender, System.Windows.RoutedEventArgs e)
        {
            // Takes every item in the list, not a selection. For example, in Extended mode with
            // model configurations A and B, Configuraciones becomes [A, B].
            configurations = new List<string>();
            foreach (string item in ConfigurationList.Items)
                configurations.Add(item);
            // A true result tells the ShowDialog caller that Configuraciones holds the accepted
            // names.
            this.DialogResult = true;
            this.Close();
        }
    }
}
