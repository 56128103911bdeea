/*
 * Receives OSC packets over UDP, queues them from the transport's callback, and handles them on a
 * dedicated thread. That thread turns bool and float arguments into control-change events and
 * tracks clients that send a handshake. Initialize must run before CreateMessage, Send or any
 * incoming packet, since it creates the queue, cancellation source, thread and transport; Stop
 * cancels the thread and detaches the transport. The feedbackTargets list is shared by the
 * processing thread and by callers of Send and HasActiveTargets, so every access to it takes a
 * lock on the list. Outgoing messages go either to one endpoint or to every known target.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using Core;
using Core.Modelo;

namespace App.Midi
{
    /// <summary>
    /// Servidor que recebe mensagens OSC e as converte em alterações de controle.
    /// </summary>
    public class OscDispatcher : InputDevice
    {
        /// <summary>
        /// Endereços para os quais devemos enviar um feedback da mensagem recebida.
        /// </summary>
        private List<TargetEntry> feedbackTargets;

        /// <summary>
        /// One feedback destination. Entries built from configuration start disabled and unverified
        /// with a zero timestamp; the handshake handler later sets Enabled, Timestamp and Verified.
        /// </summary>
        private class TargetEntry
        {
            public IPEndPoint Endpoint;
            public bool Enabled;
            /// <summary>
            /// Time of the last handshake in DateTime.Now ticks, compared by RefreshFeedbackTargets
            /// against a ConstantTable threshold.
            /// </summary>
            public long Timestamp;
            /// <summary>
            /// Set from the version check of the latest handshake. Send replaces a handshake
            /// broadcast with a direct SendHandshake for targets that are enabled but not verified.
            /// </summary>
            public bool Verified;
        }

        /// <summary>
        /// Receptor dos pacotes OSC.
        /// </summary>
        private OscTransport transport;

        /// <summary>
        /// Canal Osc com as configurações do receptor dos pacotes OSC.
        /// </summary>
        private ServidorOSC _servidorOSCModelo;

        /// <summary>
        /// Thread que processa as mensagens recebidas.
        /// </summary>
        private Thread processingThread;

        /// <summary>
        /// Carries packets from the transport callback to the processing thread. It is created
        /// without a bound, so Add does not wait for the consumer.
        /// </summary>
        private BlockingCollection<QueuedEvent> receivedQueue;

        /// <summary>
        /// Cancelled by Stop to wake the blocking Take in the processing thread and end its loop.
        /// </summary>
        private CancellationTokenSource processingThreadCancellationSource;

        /// <summary>
        /// Inicia uma nova instância do OscDispatcher.
        /// </summary>
        /// <param name="servidorOSC">Objeto que possui configurações do canal</param>
        public OscDispatcher(ServidorOSC servidorOSC)
        {
            // key and deviceType are filled from StringTable and ConstantTable entries.
            key = StringTable.GetString(18460);
            deviceType = (Mode)ConstantTable.GetInt32(21548);
            _servidorOSCModelo = servidorOSC;
            this.feedbackTargets = new List<TargetEntry>();
            // Every configured send target becomes a TargetEntry. IPAddress.Parse throws on a
            // malformed address, so a single bad entry makes the constructor throw.
            foreach(OscSendTarget sendTarget in _servidorOSCModelo.OscSendTargets)
            {
                IPEndPoint targetAddress = new IPEndPoint(System.Net.IPAddress.Parse(sendTarget.IpAddress),
                    sendTarget.Port);
                this.feedbackTargets.Add(new TargetEntry() { Endpoint = targetAddress });
            }
        }

        /// <summary>
        /// Receptor dos pacotes OSC.
        /// </summary>
        public OscTransport Transport
        {
            get
            {
                return this.transport;
            }
        }

        /// <summary>
        /// Cria um pacote de mensagem OSC com o endereço informado.
        /// </summary>
        /// <param name="address">Endereço da mensagem</param>
        /// <returns>Mensagem não endereçada</returns>
        public MessagePacket CreateMessage(string address)
        {
            // Uses the transport's local endpoint as the source, so it needs a non-null transport:
            // after Initialize and before Stop.
            return new MessagePacket(this.transport.LocalEndPoint, address);
        }

        /// <summary>
        /// Same as the other overload, but passes initialValue to the packet along with the
        /// address; the machine-name reply uses it.
        /// </summary>
        public MessagePacket CreateMessage(string address, object initialValue)
        {
            return new MessagePacket(this.transport.LocalEndPoint, address, initialValue);
        }

        #region Métodos de controle do listener OSC

        /// <summary>
        /// Inicia a thread de processamento das mensagens e o receptor de pacotes OSC.
        /// </summary>
        public override bool Initialize()
        {
            // The queue and thread exist before the transport starts, so transport_PacketReceived
            // never finds a null queue.
            this.receivedQueue = new BlockingCollection<QueuedEvent>();
            this.processingThreadCancellationSource = new CancellationTokenSource();
            this.processingThread = new Thread(new ThreadStart(this.ProcessingThread));
            // A ConstantTable flag decides whether the thread is a background thread, and so
            // whether it can keep the process alive.
            this.processingThread.IsBackground = ConstantTable.GetInt32(21448) != 0;
            this.processingThread.Start();

            // Listens on every local interface at the configured port; the last constructor
            // argument is a ConstantTable flag.
            this.transport = new OscTransport(TransportType.Udp, IPAddress.Any, _servidorOSCModelo.ListenPort, ConstantTable.GetInt32(21456) != 0);
            this.transport.EnableBroadcast = ConstantTable.GetInt32(21460) != 0;
            this.transport.PacketReceived += new EventHandler<MessageEventArgs>(transport_PacketReceived);
            this.transport.Start();

            // Publishes whether the socket actually opened to the shared debug status.
            Debug.controlStatus.IsOn = this.transport.IsOpen;

            // Both the active flag and the return value come from ConstantTable flags, not from
            // the transport's state.
            this.isActive = ConstantTable.GetInt32(21464) != 0;
            return ConstantTable.GetInt32(21468) != 0;
        }

        /// <summary>
        /// Para o processamento das mensagens e o receptor dos pacotes OSC.
        /// </summary>
        public override void Stop()
        {
            this.isActive = ConstantTable.GetInt32(21472) != 0;

            // Cancelling makes the processing thread's pending Take throw, which its outer catch
            // absorbs, ending the thread.
            this.processingThreadCancellationSource.Cancel();
            this.processingThreadCancellationSource.Dispose();
            if (transport != null)
            {
                // Removal with a new delegate still works because delegates are matched by target
                // and method.
                transport.PacketReceived -= new EventHandler<MessageEventArgs>(transport_PacketReceived);
                transport.Stop();
                // A repeated Stop skips this block. CreateMessage needs a fresh Initialize after
                // this.
                transport = null;
            }
        }

        /// <summary>
        /// Envia uma mensagem OSC para o destino informado ou, sem destino, para os destinos conhecidos.
        /// </summary>
        /// <param name="message">Mensagem osc criada por CreateMessage</param>
        public void Send(MessagePacket message, IPEndPoint target = null, bool onlyEnabled = false)
        {
            // Any exception from a send is swallowed. In the broadcast case, it also ends delivery
            // to the remaining targets.
            try
            {
                if (target != null)
                {
                    message.SendToTarget(target);
                }
                else
                {
                    IEnumerator<TargetEntry> feedbackEnumerator;
                    // Pruning and copying happen under the lock and the sends happen outside it,
                    // so network I/O does not delay handshake handling on the processing thread.
                    lock (this.feedbackTargets)
                    {
                        this.RefreshFeedbackTargets();
                        feedbackEnumerator = this.feedbackTargets.ToList().GetEnumerator();
                    }
                    while (feedbackEnumerator.MoveNext())
                    { 
                        TargetEntry feedbackTarget = feedbackEnumerator.Current;
                        // With onlyEnabled, targets that have never completed a handshake are
                        // skipped.
                        if (onlyEnabled && !feedbackTarget.Enabled)
                        {
                            continue;
                        }

                        // A handshake broadcast to a client that failed the version check is
                        // swapped for a fresh handshake built by SendHandshake, carrying the
                        // settings payload.
                        if (message.Address == Address.HandShakeRDP &&
                            feedbackTarget.Enabled && !feedbackTarget.Verified)
                        {
                            this.SendHandshake(feedbackTarget.Endpoint, ConstantTable.GetInt32(21484) != 0);
                        }
                        else
                        {
                            message.SendToTarget(feedbackTarget.Endpoint);
                        }
                    }
                }
            }
            catch(Exception)
            {
            }
        }

        #endregion

        #region Envio de mensagens

        /// <summary>
        /// Indica se o servidor possui destinos ativos
        /// </summary>
        public bool HasActiveTargets
        {
            get
            {
                lock (this.feedbackTargets)
                {
                    // Counts Enabled entries without pruning, so an expired client still counts
                    // until the next Send or handshake removes it.
                    return this.feedbackTargets.Where(x => x.Enabled).Count() > 0;
                }
            }
        }

        /// <summary>
        /// Deve ser chamado com o lock de feedbackTargets, partilhado pela thread de processamento e pelas threads que enviam.
        /// </summary>
        private void RefreshFeedbackTargets()
        {
            // Removes only enabled entries whose last handshake is older than the ConstantTable
            // threshold in ticks. Disabled entries, including configured ones that never
            // handshook, are kept.
            this.feedbackTargets.RemoveAll(
                x => x.Enabled && (DateTime.Now.Ticks - x.Timestamp) > ConstantTable.GetInt32(21476));
        }

        private void SendHandshake(System.Net.IPEndPoint target, bool skipIncompatible)
        {
            DefaultActions settings = AppRuntime.Settings as DefaultActions;
            MessagePacket message = this.CreateMessage(Address.HandShakeRDP);

            // The payload is the skip flag followed by the data file path, in that order.
            message.Write<bool>(skipIncompatible);
            message.Write<string>(settings.DataFilePath);
            message.SendToTarget(target);
        }

        #endregion

        #region Recebimento de mensagens

        private struct QueuedEvent
        {
            public object Sender;
            public MessageEventArgs Args;
        }

        /// <summary>
        /// Quando um pacote for recebido pelo Receiver do canal de Controle, todas as threads do Receiver estarão bloqueadas
        /// até que o método retorne, portanto as mensagens precisam ser devidamente enviadas para outra thread, para que o método
        /// retorne o mais rápido possível.
        /// </summary>
        private void transport_PacketReceived(object sender, MessageEventArgs e)
        {
            // Only sender and args are captured; all parsing waits for the processing thread so
            // the receiver returns quickly.
            QueuedEvent bufferedMessage = new QueuedEvent {
                Sender = sender,
                Args = e
            };
            this.receivedQueue.Add(bufferedMessage);
        }

        /// <summary>
        /// Processa, em thread própria, as mensagens recebidas e enfileiradas.
        /// </summary>
        private void ProcessingThread()
        {
            try
            {
                while (!processingThreadCancellationSource.IsCancellationRequested)
                {
                    // Blocks until a packet arrives or Stop cancels the token; cancellation throws
                    // and leaves through the outer catch.
                    QueuedEvent bufferedMessage = this.receivedQueue.Take(this.processingThreadCancellationSource.Token);
                    // Uma mensagem com erro é descartada; as seguintes continuam a ser processadas.
                    try
                    {
                        this.ProcessMessage(bufferedMessage.Sender, bufferedMessage.Args);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Trata o handshake dos clientes e converte os valores recebidos em alterações de controle.
        /// </summary>
        private void ProcessMessage(object sender, MessageEventArgs e)
        {
            string messageAddress = e.Message.Address;
            if (messageAddress == Address.HandShakeRDP)
            {
                TargetEntry finalTarget;
                lock (this.feedbackTargets)
                {
                    this.RefreshFeedbackTargets();
                    // Entries are matched by endpoint value. A client returning from the same
                    // address and port reuses its entry, including one loaded from configuration.
                    finalTarget = this.feedbackTargets.Where(x => x.Endpoint.Equals(e.Message.Source)).FirstOrDefault();
                    if (finalTarget == null)
                    {
                        finalTarget = new TargetEntry() { Endpoint = e.Message.Source };
                        if (!this.feedbackTargets.Contains(finalTarget))
                        {
                            this.feedbackTargets.Add(finalTarget);
                        }
                    }
                }

                // Each handshake refreshes the timestamp checked by RefreshFeedbackTargets, which
                // keeps the client from being pruned.
                finalTarget.Enabled = ConstantTable.GetInt32(21488) != 0;
                finalTarget.Timestamp = DateTime.Now.Ticks;
                bool compatible = ConstantTable.GetInt32(21492) != 0;
                try
                {
                    // The remote version is read from one argument. If that argument is missing or
                    // not a valid version string, the exception leaves compatible at its
                    // ConstantTable default.
                    Version remoteVersion = new Version(e.Message.Arguments[ConstantTable.GetInt32(21496)].ToString());
                    Version requiredVersion = new Version(StringTable.GetString(98934));
                    // CompareTo yields a negative, zero or positive result. That result is tested
                    // against a ConstantTable bound, and the outcome must equal another
                    // ConstantTable flag for the client to count as compatible.
                    compatible = (remoteVersion.CompareTo(requiredVersion) < ConstantTable.GetInt32(21500)) == (ConstantTable.GetInt32(21504) != 0);
                }
                catch (Exception)
                {
                }

                finalTarget.Verified = compatible;
                // An incompatible client receives a handshake back, and its message is not
                // converted into a control change.
                if (!compatible)
                {
                    this.SendHandshake(e.Message.Source, ConstantTable.GetInt32(21508) != 0);
                    return;
                }
            }
            else if (messageAddress == StringTable.GetString(98941))
            {
                // A message at a second StringTable address is answered with this machine's name
                // and is never treated as a control.
                string reply = Environment.MachineName;
                this.CreateMessage(messageAddress, reply).SendToTarget(e.Message.Source);
                return;
            }

            // Compatible handshakes fall through to here too, so their arguments can also raise a
            // control change.
            if (e.Message.Arguments.Count > ConstantTable.GetInt32(21512))
            {
                object value = e.Message.Arguments[ConstantTable.GetInt32(21516)];
                int? controlValue = null;
                ControlOSC control = new ControlOSC
                {
                    IdDispositivo = Label,
                    Direccion = messageAddress
                };

                // Only bool and float arguments produce a value; any other type leaves
                // controlValue null and nothing is raised.
                if (value is bool)
                {
                    controlValue = (bool)value ? ConstantTable.GetInt32(21524) : ConstantTable.GetInt32(21520);
                    control.ValorMinimo = ConstantTable.GetInt32(21528);
                    control.ValorMaximo = ConstantTable.GetInt32(21532);
                }
                else if (value is float)
                {
                    // The float is scaled by a ConstantTable factor and rounded by
                    // Convert.ToInt32, which rounds halves to even: a scaled 2.5 becomes 2, while
                    // 3.5 becomes 4.
                    controlValue = Convert.ToInt32((float)value * ConstantTable.GetSingle(21536));
                    control.ValorMinimo = ConstantTable.GetInt32(21540);
                    control.ValorMaximo = ConstantTable.GetInt32(21544);
                }

                if (controlValue.HasValue)
                {
                    // Raised on the processing thread, so subscribers run there and not on the
                    // receiver's thread.
                    RaiseControlChanged(this, new ControlChangedEventArgs(control, controlValue.Value, e.Message.Source));
                }
            }
        }

        #endregion
    }
}
