/*
 * A WPF dialog for creating or editing an OSC send target, passed in as null or as an existing
 * object. On load it fills its boxes from the target and keeps its labels in step with the
 * language. OK trims and validates the input, then replaces the target with a new object read from
 * the boxes, so the caller reads Value after ShowDialog returns true.
 */
namespace App.Midi
{
    /// <summary>
    /// Interaction logic for OscTargetEditorWindow.xaml
    /// </summary>
    public partial class OscTargetEditorWindow : System.Windows.Window
    {
        /// <summary>
        /// Null when creating; after a successful OK it points to a newly built object, not the one
        /// passed in.
        /// </summary>
        Core.Modelo.OscSendTarget target;


        public OscTargetEditorWindow()
        {
            this.InitializeComponent();
        }

        public OscTargetEditorWindow(System.Windows.Window owner,
                                        Core.Modelo.OscSendTarget target)
            : this()
        {
            this.Owner = owner;
            this.target = target;
            // Subscribing to language changes happens in the Loaded handler, so it only starts
            // once the window is shown.
            this.Loaded += new System.Windows.RoutedEventHandler(this.OnLoaded);
        }



        public Core.Modelo.OscSendTarget Value { get { return this.target; } }

        private void OnLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            this.LoadValues();

            // The texts are set again whenever the language changes while the dialog is open; the
            // handler is removed when it closes.
            Translator.LanguageChanged += this.OnStateChanged;
            this.Closed += delegate { Translator.LanguageChanged -= this.OnStateChanged; };
            this.UpdateTexts();
        }

        private void OnStateChanged(object sender, LanguageChangedEventArgs e)
        {
            this.UpdateTexts();
        }

        private void UpdateTexts()
        {
            // The title label depends only on whether a target was passed in.
            this.Title = (this.target == null ? AppRuntime.Translator.Labels[ConstantTable.Get(23424)] : AppRuntime.Translator.Labels[ConstantTable.Get(23420)]);
            this.nameLabel.Content = AppRuntime.Translator.Labels[ConstantTable.Get(23428)];
            this.addressLabel.Content = AppRuntime.Translator.Labels[ConstantTable.Get(23432)];
            this.portLabel.Content = AppRuntime.Translator.Labels[ConstantTable.Get(23436)];
            this.okButton.Content = AppRuntime.Translator.Labels[ConstantTable.Get(23440)];
            this.cancelButton.Content = AppRuntime.Translator.Labels[ConstantTable.Get(23444)];
        }

        private void LoadValues()
        {
            if (this.target != null)
            {
                // nameTextBox shows IpAddress and addressTextBox shows Path, and ReadValues maps
                // them back the same way.
                this.nameTextBox.Text = this.target.IpAddress;
                this.addressTextBox.Text = this.target.Path;
                this.portTextBox.Text = this.target.Port.ToString();
            }
        }

        private void ReadValues()
        {
            // A new object is built instead of changing the one passed in, so the caller's
            // original object is not modified.
            this.target = new Core.Modelo.OscSendTarget();

            //Get Values from Textbox
            this.target.IpAddress = this.nameTextBox.Text;
            this.target.Path = this.addressTextBox.Text;
            // Convert.ToUInt16 throws for non-numeric text or values above 65535, so this relies
            // on ValidateInput having passed first.
            this.target.Port = System.Convert.ToUInt16(this.portTextBox.Text);
        }

        private bool ValidateInput()
        {
            string error = null;

            //Throw Anpassungen um beim Senden Fehler auszugleichen -> IPAdresse mit Whitespaces oder "\n" eliminiert
            this.nameTextBox.Text = this.nameTextBox.Text.Trim();
            this.addressTextBox.Text = this.addressTextBox.Text.Trim();
            this.portTextBox.Text = this.portTextBox.Text.Trim();

            // Checks stop at the first failure, so an empty name with a bad port reports only the
            // name message.
            if (System.String.IsNullOrEmpty(this.nameTextBox.Text))
            {
                error = AppRuntime.Translator.Labels[ConstantTable.Get(23448)];
            }
            if (error == null)
            {
                if (!InputValidator.IsValidAddress(this.addressTextBox.Text))
                {
                    error = AppRuntime.Translator.Labels[ConstantTable.Get(23452)];
                }
            }
            if (error == null)
            {
                if (!InputValidator.IsValidPort(this.portTextBox.Text))
                {
                    error = AppRuntime.Translator.Labels[ConstantTable.Get(23456)];
                }
            }

            if (error != null)
            {
                MessageDisplayer.Show(this, error);
                // Returning false keeps the dialog open, with the trimmed text, for correction.
                return false;
            }

            return true;
        }

        private void OkButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (this.ValidateInput())
            {
                this.ReadValues();

                // ShowDialog returns this true value, and Value then holds the new target.
                this.DialogResult = new System.Nullable<bool>(true);
                this.Close();
            }
        }
    }
}
