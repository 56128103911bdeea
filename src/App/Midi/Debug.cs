namespace App.Midi
{
    /// <summary>
    /// Estado dos canais para depuração.
    /// </summary>
    public static class Debug
    {
        /// <summary>
        /// Indica se o receptor do canal de controle (o servidor OSC) está aberto.
        /// </summary>
        public static readonly Status controlStatus = new Status();

        public class Status
        {
            public bool IsOn { get; set; }
        }
    }
}
