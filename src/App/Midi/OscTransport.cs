using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace App.Midi
{
    /// <summary>
    /// Receptor dos pacotes OSC: escuta numa porta UDP e entrega cada mensagem recebida pelo
    /// evento PacketReceived. Os pacotes enviados saem pela mesma porta.
    /// </summary>
    public class OscTransport
    {
        /// <summary>
        /// Socket aberto; null enquanto o receptor está parado.
        /// </summary>
        private volatile UdpClient client;

        private IPEndPoint localEndPoint;

        private bool consumeParsingExceptions;

        private bool enableBroadcast;

        /// <summary>
        /// Cria um receptor, ainda parado, para o endereço e a porta informados.
        /// </summary>
        /// <param name="transportType">Tipo de transporte; o programa usa apenas UDP</param>
        /// <param name="ipAddress">Endereço local em que se escuta</param>
        /// <param name="port">Porta local em que se escuta</param>
        /// <param name="consumeParsingExceptions">Se verdadeiro, um datagrama que não pode ser lido é descartado; se falso, o erro é propagado</param>
        public OscTransport(TransportType transportType, IPAddress ipAddress, int port, bool consumeParsingExceptions)
        {
            this.localEndPoint = new IPEndPoint(ipAddress, port);
            this.consumeParsingExceptions = consumeParsingExceptions;
        }

        /// <summary>
        /// Ocorre, na thread do receptor, para cada mensagem recebida.
        /// </summary>
        public event EventHandler<MessageEventArgs> PacketReceived;

        /// <summary>
        /// Endereço local do receptor, usado como origem das mensagens criadas.
        /// </summary>
        public IPEndPoint LocalEndPoint
        {
            get
            {
                return this.localEndPoint;
            }
        }

        public bool IsOpen
        {
            get
            {
                return this.client != null;
            }
        }

        public bool EnableBroadcast
        {
            get
            {
                return this.enableBroadcast;
            }
            set
            {
                this.enableBroadcast = value;
                if (this.client != null)
                {
                    this.client.EnableBroadcast = value;
                }
            }
        }

        /// <summary>
        /// Abre a porta e inicia a thread que recebe os datagramas.
        /// </summary>
        public void Start()
        {
            UdpClient udpClient = new UdpClient(this.localEndPoint);
            udpClient.EnableBroadcast = this.enableBroadcast;
            this.client = udpClient;
            PacketBase.Client = udpClient;

            Thread receivingThread = new Thread(new ParameterizedThreadStart(this.ReceivingThread));
            receivingThread.IsBackground = true;
            receivingThread.Start(udpClient);
        }

        /// <summary>
        /// Fecha a porta; a thread do receptor termina com ela.
        /// </summary>
        public void Stop()
        {
            UdpClient udpClient = this.client;
            this.client = null;
            if (udpClient != null)
            {
                udpClient.Close();
            }
        }

        /// <summary>
        /// Recebe datagramas até que a porta seja fechada e entrega cada mensagem lida.
        /// </summary>
        private void ReceivingThread(object state)
        {
            UdpClient udpClient = (UdpClient)state;
            while (this.client == udpClient)
            {
                IPEndPoint source = new IPEndPoint(IPAddress.Any, 0);
                byte[] datagram;
                try
                {
                    datagram = udpClient.Receive(ref source);
                }
                catch (SocketException)
                {
                    // Também ocorre quando um envio anterior não chegou ao destino (porta
                    // fechada no cliente); o receptor continua enquanto estiver aberto.
                    continue;
                }
                catch (ObjectDisposedException)
                {
                    return;
                }

                MessagePacket message;
                try
                {
                    int position = 0;
                    message = MessagePacket.Read(source, datagram, ref position);
                }
                catch (Exception) when (this.consumeParsingExceptions)
                {
                    continue;
                }

                EventHandler<MessageEventArgs> handler = this.PacketReceived;
                if (handler != null)
                {
                    handler(this, new MessageEventArgs(message));
                }
            }
        }
    }
}
