using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using App.Midi;
using Xunit;

namespace App.Midi.Tests
{
    public class OscTests
    {
        // MessagePacket, the program's only packet, reads its type tags from the hidden
        // ConstantTable, so sending is shown with this bare packet.
        private class FixedPacket : PacketBase
        {
            private readonly byte[] bytes;

            public FixedPacket(byte[] bytes) : base(null, "/test", null) { this.bytes = bytes; }

            public override bool IsEmpty { get { return false; } }

            public override byte[] ToBytes() { return bytes; }

            public override int Write<T>(T value) { throw new NotSupportedException(); }
        }

        [Fact]
        public void NumbersAreBigEndianAndStringsAndBlobsEndOnFourByteBoundaries()
        {
            Assert.Equal(new byte[] { 0, 0, 1, 2 }, PacketBase.ConvertToBytes<object>(258));
            Assert.Equal(new byte[] { 0, 0, 0, 0, 0, 0, 1, 2 }, PacketBase.ConvertToBytes<object>(258L));
            Assert.Equal(new byte[] { 0x3F, 0x80, 0, 0 }, PacketBase.ConvertToBytes<object>(1f));
            Assert.Equal(new byte[] { 0x3F, 0xF0, 0, 0, 0, 0, 0, 0 }, PacketBase.ConvertToBytes<object>(1.0));
            Assert.Equal(new byte[] { 0, 0, 0, 3, 1, 2, 3 }, PacketBase.ConvertToBytes<object>(new byte[] { 1, 2, 3 }));

            var text = new List<byte>(PacketBase.ConvertToBytes<object>("ab"));
            Assert.Equal(new byte[] { (byte)'a', (byte)'b', 0 }, text);
            PacketBase.AppendPadding(text);
            Assert.Equal(new byte[] { (byte)'a', (byte)'b', 0, 0 }, text);

            // "" still takes a full 4-byte field; the blob's padding is skipped when it is read.
            byte[] data = { 0, 0, 0, 0, 0, 0, 0, 1, 7, 0, 0, 0, 0, 0, 0, 5, 0x3F, 0x80, 0, 0 };
            int position = 0;
            Assert.Equal("", PacketBase.ConvertFromBytes<string>(data, ref position));
            Assert.Equal(new byte[] { 7 }, PacketBase.ConvertFromBytes<byte[]>(data, ref position));
            Assert.Equal(5, PacketBase.ConvertFromBytes<int>(data, ref position));
            Assert.Equal(1f, PacketBase.ConvertFromBytes<float>(data, ref position));
        }

        [Fact]
        public void ValuesCarriedByTheirTagAddNoBytesAndOtherTypesAreRefused()
        {
            Assert.Null(PacketBase.ConvertToBytes<object>(true));
            Assert.Null(PacketBase.ConvertToBytes<object>(false));
            Assert.Null(PacketBase.ConvertToBytes<object>(null));
            Assert.Null(PacketBase.ConvertToBytes<object>(float.PositiveInfinity));

            int position = 0;
            Assert.Throws<ArgumentException>(() => PacketBase.ConvertToBytes<object>(1m));
            Assert.Throws<ArgumentException>(() => PacketBase.ConvertFromBytes<decimal>(new byte[16], ref position));
        }

        [Fact]
        public void TheTargetEditorTakesOnlyAnOscAddressAndAPortFrom1To65535()
        {
            // OscTargetEditorWindow refuses to save a target whose address or port fails these.
            Assert.True(InputValidator.IsValidAddress("/mixer/fader1"));
            Assert.False(InputValidator.IsValidAddress(""));
            Assert.False(InputValidator.IsValidAddress("mixer/fader1"));
            Assert.False(InputValidator.IsValidAddress("/mixer/fader*"));

            Assert.True(InputValidator.IsValidPort("65535"));
            Assert.False(InputValidator.IsValidPort("65536"));
            Assert.False(InputValidator.IsValidPort("0"));
        }

        [Fact]
        public void TransportSendsFromItsOwnPortAndStopClosesIt()
        {
            int port;
            using (var probe = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                port = ((IPEndPoint)probe.Client.LocalEndPoint).Port;
            }
            var transport = new OscTransport(TransportType.Udp, IPAddress.Loopback, port, true);
            using (var listener = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                var destination = (IPEndPoint)listener.Client.LocalEndPoint;
                listener.Client.ReceiveTimeout = 5000;
                transport.Start();
                Assert.True(transport.IsOpen);

                new FixedPacket(new byte[] { 1, 2, 3, 4 }).SendToTarget(destination);
                var sender = new IPEndPoint(IPAddress.Any, 0);
                Assert.Equal(new byte[] { 1, 2, 3, 4 }, listener.Receive(ref sender));
                Assert.Equal(port, sender.Port);

                transport.Stop();
                Assert.False(transport.IsOpen);
                Assert.Throws<ObjectDisposedException>(() => new FixedPacket(new byte[4]).SendToTarget(destination));
            }
        }
    }
}
