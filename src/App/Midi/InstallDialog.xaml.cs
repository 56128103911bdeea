namespace App.Midi
{
    /// <summary>
    /// Progress window shown while a licence request or a window switch runs. It has no buttons:
    /// the window that opened it closes it when the work is done.
    /// </summary>
    public partial class InstallDialog : System.Windows.Window
    {
        public InstallDialog()
        {
            this.InitializeComponent();
        }

        public InstallDialog(System.Windows.Window owner, string message)
            : this()
        {
            this.Owner = owner;
            this.Title = owner.Title;
            this.messageText.Text = message;
        }
    }
}
