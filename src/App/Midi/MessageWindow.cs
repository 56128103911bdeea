/*
 * A WPF dialog that, when given an owner window, takes both its title and its message text from
 * the translator's label table.
 */
namespace App.Midi
{
    /// <summary>
    /// Interaction logic for MessageWindow.xaml
    /// </summary>
    public partial class MessageWindow : System.Windows.Window
    {

        public MessageWindow()
        {
            this.InitializeComponent();
        }

        public MessageWindow(System.Windows.Window Owner)
            : this()
        {
            // Setting Owner keeps the dialog above the calling window.
            this.Owner = Owner;

            this.Title = AppRuntime.Translator.Labels[ConstantTable.Get(23500)];
            this.messageText.Text = AppRuntime.Translator.Labels[ConstantTable.Get(23504)];
        }
    }
}
