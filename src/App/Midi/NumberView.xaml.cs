using System.Reflection.Emit;
using System.Windows;
using System.Windows.Controls;



namespace App.Midi
{
    /// <summary>
    /// Lógica de interacción para NumberView.xaml
    /// </summary>
    public partial class NumberView : UserControl
    {
        private int _Numero;

        public NumberView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Propiedad que contiene o sobreescribe el número identificador de la nota
        /// </summary>
        public int Numero
        {
            // The label is refreshed only here; the getter never touches it.
            set
            {
                _Numero = value;
                // The caption is the message stored under key 8000 with the number appended, so
                // setting 5 shows that text followed by "5". A missing key throws here.
                statusLabel.Content = SettingsStore.Current.Labels[8000] + _Numero;
            }
            get
            {
                return _Numero;
            }
        }

    }
}
