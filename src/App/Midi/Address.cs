namespace App.Midi
{
    /// <summary>
    /// Endereços OSC fixos do protocolo entre o servidor e os seus clientes.
    /// </summary>
    public static class Address
    {
        /// <summary>
        /// Endereço do handshake: o cliente envia a sua versão e o servidor responde neste
        /// mesmo endereço quando a versão não é compatível.
        /// </summary>
        public static readonly string HandShakeRDP = "/HandShakeRDP";
    }
}
