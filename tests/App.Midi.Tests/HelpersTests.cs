using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Xml;
using App.Midi;
using Xunit;

namespace App.Midi.Tests
{
    public class HelpersTests
    {
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(5);

        // A SocketConnection over an accepted loopback socket, and the client end that writes to it.
        private static SocketConnection Connect(bool littleEndian, out Socket client, out BlockingCollection<byte[]> bodies)
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            client = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            client.Connect((IPEndPoint)listener.LocalEndpoint);
            var connection = new SocketConnection(listener.AcceptSocket(), littleEndian);
            listener.Stop();
            var received = new BlockingCollection<byte[]>();
            connection.DataReceived += (sender, e) => received.Add(e.Data);
            connection.StartReceiving();
            bodies = received;
            return connection;
        }

        private static byte[] Frame(byte kind, params byte[] body)
        {
            return new[] { kind }.Concat(BitConverter.GetBytes(body.Length)).Concat(body).ToArray();
        }

        private static byte[] Next(BlockingCollection<byte[]> bodies)
        {
            byte[] body;
            Assert.True(bodies.TryTake(out body, Wait), "no frame arrived");
            return body;
        }

        [Fact]
        public void SocketConnectionDeliversEveryFrameWhateverTheReadsHold()
        {
            Socket client;
            BlockingCollection<byte[]> bodies;
            using (var connection = Connect(true, out client, out bodies))
            {
                // Two frames in one write, the first with a body shorter than a header.
                client.Send(Frame(1, 10, 11, 12).Concat(Frame(2, 20, 21, 22, 23, 24, 25)).ToArray());
                Assert.Equal(new byte[] { 10, 11, 12 }, Next(bodies));
                Assert.Equal(new byte[] { 20, 21, 22, 23, 24, 25 }, Next(bodies));

                // A header and its body in separate writes.
                byte[] split = Frame(3, 30, 31);
                client.Send(split.Take(5).ToArray());
                Thread.Sleep(200);
                client.Send(split.Skip(5).ToArray());
                Assert.Equal(new byte[] { 30, 31 }, Next(bodies));
                client.Close();
            }
        }

        [Fact]
        public void SocketConnectionReadsABigEndianLength()
        {
            Socket client;
            BlockingCollection<byte[]> bodies;
            using (var connection = Connect(false, out client, out bodies))
            {
                client.Send(new byte[] { 7, 0, 0, 0, 6, 1, 2, 3, 4, 5, 6 });
                Assert.Equal(new byte[] { 1, 2, 3, 4, 5, 6 }, Next(bodies));
                client.Close();
            }
        }

        [Fact]
        public void SocketConnectionReportsThePeerClosing()
        {
            Socket client;
            BlockingCollection<byte[]> bodies;
            using (var connection = Connect(true, out client, out bodies))
            {
                var disconnected = new BlockingCollection<SocketConnection>();
                connection.Disconnected += (sender, e) => disconnected.Add(e.Connection);
                client.Close();
                SocketConnection closed;
                Assert.True(disconnected.TryTake(out closed, Wait));
                Assert.Same(connection, closed);
                // Closing again, as Dispose does, reports nothing more.
                connection.Close();
                Assert.False(disconnected.TryTake(out closed, TimeSpan.FromMilliseconds(200)));
            }
        }

        [Fact]
        public void TimestampTravelsThroughAnOscValueInNetworkOrder()
        {
            var sent = new Timestamp(new DateTime(2020, 1, 2, 3, 4, 5, 250, DateTimeKind.Utc).AddTicks(1234));
            // Sub-millisecond ticks are dropped, milliseconds kept.
            Assert.Equal(new DateTime(2020, 1, 2, 3, 4, 5, 250, DateTimeKind.Utc), sent.Time);

            byte[] bytes = PacketBase.ConvertToBytes(sent);
            // 631249445 seconds after 2000-01-01, then 250 ms, each most significant byte first.
            Assert.Equal(new byte[] { 0x25, 0xA0, 0x1A, 0x25, 0, 0, 0, 0xFA }, bytes);

            byte[] packet = new byte[] { 9, 9, 9, 9 }.Concat(bytes).ToArray();
            int position = 4;
            Timestamp read = PacketBase.ConvertFromBytes<Timestamp>(packet, ref position);
            Assert.Equal(sent, read);
            Assert.Equal(12, position);
        }

        [Fact]
        public void TimestampsCompareByTimeUpToTheMaxValueLimit()
        {
            var early = new Timestamp(new DateTime(2021, 5, 1, 0, 0, 0, DateTimeKind.Utc));
            var same = new Timestamp(new DateTime(2021, 5, 1, 0, 0, 0, DateTimeKind.Utc));
            var late = new Timestamp(new DateTime(2021, 5, 1, 0, 0, 1, DateTimeKind.Utc));

            Assert.True(early == same && early.Equals(same) && Timestamp.AreEqual(early, same));
            Assert.True(early != late && early < late && late > early && early <= same && late >= same);
            Assert.False(early == null || null == early);
            Assert.True((Timestamp)null == null);

            Assert.Equal(Timestamp.Epoch.AddDays(13996), Timestamp.MaxValue.Time);
            Assert.True(Timestamp.IsWithinRange(Timestamp.MaxValue.Time));
            Assert.False(Timestamp.IsWithinRange(Timestamp.MaxValue.Time.AddMilliseconds(1)));
        }

        [Fact]
        public void GuardRefusesNullAndEmptyOnly()
        {
            var nullError = Assert.Throws<ArgumentNullException>(() => Guard.ThrowIfNull("socket", null));
            Assert.Equal("socket", nullError.ParamName);
            Assert.Throws<ArgumentException>(() => Guard.ThrowIfNullOrEmpty(null));
            Assert.Throws<ArgumentException>(() => Guard.ThrowIfNullOrEmpty(""));

            Guard.ThrowIfNull("value", new object());
            Guard.ThrowIfNullOrEmpty(" ");
            Guard.ThrowIfNullOrEmpty(new object());
            Guard.ThrowIfFalse(true);
            Guard.ThrowIfTrue(false);
        }

        [Fact]
        public void DataHelperIndexEnumAndToleranceRules()
        {
            Assert.Equal(new[] { 5, 6, 7, 2, 3, 4 }, DataHelper.BuildWrappedIndexRange(5, 2, 8));
            Assert.Equal(81, DataHelper.GetMaxEnumValue(typeof(Percussion)));
            Assert.Equal(Enum.GetNames(typeof(Percussion)).Length, DataHelper.GetEnumMembers(typeof(Percussion)).Length);
            Assert.True(DataHelper.ContainsFlags(AttributeTargets.Class | AttributeTargets.Method, AttributeTargets.Method));
            Assert.False(DataHelper.ContainsFlags(AttributeTargets.Class, AttributeTargets.Method));
            // True only when the gap is larger than the threshold.
            Assert.False(DataHelper.ExceedsTolerance(10, 7, 3));
            Assert.True(DataHelper.ExceedsTolerance(10, 6, 3));
            Assert.True(DataHelper.ExceedsTolerance(1.0, double.NaN, 3.0));
            Assert.False(DataHelper.ExceedsTolerance(new DateTime(2020, 1, 1), new DateTime(2020, 1, 1, 0, 0, 3), TimeSpan.FromSeconds(3)));
        }

        [Fact]
        public void EntryParserFindsTheLatestEntryMatchingTheInnermostElement()
        {
            var document = new XmlDocument();
            document.LoadXml(
                "<connect>" +
                "<rules>dial + Red = -- comment + ignored = \n" +
                "slider|s1 + blue = knob&amp;k2 + green =\n" +
                "pad*skipped*fader + grey = button + white = \"note + x\" wheel + pink =</rules>" +
                "<configuration>label + black =</configuration>" +
                "</connect>");
            var parser = new EntryParser(document.DocumentElement);

            Func<string, string> find = xml =>
            {
                var element = document.CreateElement("x");
                element.InnerXml = xml;
                return parser.FindValue("x", new List<XmlElement> { document.DocumentElement, (XmlElement)element.FirstChild });
            };
            Assert.Equal("red", find("<dial/>"));
            Assert.Equal("red", find("<Dial/>"));
            Assert.Equal("white", find("<button/>"));
            Assert.Equal("pink", find("<wheel/>"));
            Assert.Equal("blue", find("<other id='s1'/>"));
            Assert.Equal("blue", find("<other id='S1'/>"));
            Assert.Equal("green", find("<other omni='k2'/>"));
            Assert.Equal("green", find("<other omni='K2'/>"));
            Assert.Equal("grey", find("<pad/>"));
            Assert.Equal("grey", find("<fader/>"));
            Assert.Null(find("<skipped/>"));
            Assert.Null(find("<label/>"));
            Assert.Null(find("<other id='k2'/>"));
        }

        [Fact]
        public void NetworkInfoSeesALoopbackListenerOnlyWhileItListens()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var endPoint = (IPEndPoint)listener.LocalEndpoint;
            Assert.True(NetworkInfo.IsLocalAddress(IPAddress.Loopback, endPoint.Port));
            listener.Stop();
            Assert.False(NetworkInfo.IsLocalEndPoint(endPoint));
        }

        [Fact]
        public void RandomUtilKeepsToItsBounds()
        {
            for (int i = 0; i < 100; i++)
            {
                double value = RandomUtil.NextDouble(2, 5);
                Assert.True(value >= 2 && value < 5);
            }
            Assert.Equal(2.0, RandomUtil.NextDouble(2, 2));
            Assert.Throws<ArgumentOutOfRangeException>(() => RandomUtil.NextDouble(5, 2));
            Assert.Throws<ArgumentException>(() => RandomUtil.Generator = null);
        }
    }
}
