using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace App.Midi {
    //
    // Base of an OSC 1.0 packet: its address, its arguments, the endpoint
    // it came from, and the conversions between values and the bytes of
    // the OSC encoding (big-endian numbers, strings ended by a zero byte,
    // blobs with a leading size, every variable-length field padded to a
    // multiple of 4 bytes).
    //
    public abstract class PacketBase {
        //
        // Socket the packets are sent from. OscTransport sets it when it
        // starts, so replies leave from the server's own port.
        //
        internal static UdpClient Client;

        protected PacketBase(IPEndPoint source, string address, TypeDefinition typeDefinition) {
            // The type definition is not kept: the subclass builds the type
            // list from the arguments it writes.
            this.source = source;
            this.address = address;
            this.arguments = new List<object>();
        }

        //
        // Endpoint the packet came from; for a packet made here, the local
        // endpoint of the transport.
        //
        public IPEndPoint Source {
            get {
                return source;
            }
        }

        public string Address {
            get {
                return address;
            }
        }

        public List<object> Arguments {
            get {
                return arguments;
            }
        }

        public abstract bool IsEmpty { get; }

        public abstract byte[] ToBytes();

        public abstract int Write<T>(T value);

        //
        // Send the encoded packet to the given endpoint.
        //
        public void SendToTarget(IPEndPoint destination) {
            byte[] bytes = this.ToBytes();
            Client.Send(bytes, bytes.Length, destination);
        }

        //
        // Encode one value. Values whose tag says everything (booleans,
        // null, an infinite float) give null: they add no bytes.
        // Strings get their ending zero byte here; the caller adds the
        // padding after strings and blobs.
        //
        public static byte[] ConvertToBytes<T>(T value) {
            object data = value;
            byte[] bytes;
            if (data == null || data is bool) {
                return null;
            } else if (data is string) {
                return Encoding.UTF8.GetBytes((string) data + "\0");
            } else if (data is byte[]) {
                List<byte> blob = new List<byte>();
                blob.AddRange(ConvertToBytes<int>(((byte[]) data).Length));
                blob.AddRange((byte[]) data);
                return blob.ToArray();
            } else if (data is DateTime) {
                return new Timestamp((DateTime) data).ToBytes();
            } else if (data is Timestamp) {
                return ((Timestamp) data).ToBytes();
            } else if (data is System.Drawing.Color) {
                System.Drawing.Color color = (System.Drawing.Color) data;
                return new byte[] { color.R, color.G, color.B, color.A };
            } else if (data is int) {
                bytes = BitConverter.GetBytes((int) data);
            } else if (data is long) {
                bytes = BitConverter.GetBytes((long) data);
            } else if (data is float) {
                if (float.IsInfinity((float) data)) {
                    return null;
                }
                bytes = BitConverter.GetBytes((float) data);
            } else if (data is double) {
                bytes = BitConverter.GetBytes((double) data);
            } else if (data is char) {
                // OSC sends a character as a 32-bit value.
                bytes = BitConverter.GetBytes((int) (char) data);
            } else {
                throw new ArgumentException("Invalid argument type");
            }
            return ToWireOrder(bytes);
        }

        //
        // Decode one value of type T at position and move position past
        // it, padding included.
        //
        public static T ConvertFromBytes<T>(byte[] data, ref int position) {
            Type type = typeof(T);
            object value;
            if (type == typeof(string)) {
                int end = Array.IndexOf(data, (byte) 0, position);
                value = Encoding.UTF8.GetString(data, position, end - position);
                position = Padded(end + 1);
            } else if (type == typeof(byte[])) {
                int size = ConvertFromBytes<int>(data, ref position);
                value = DataHelper.Slice(data, position, size);
                position = Padded(position + size);
            } else if (type == typeof(Timestamp)) {
                value = new Timestamp(DataHelper.Slice(data, position, 8));
                position += 8;
            } else if (type == typeof(System.Drawing.Color)) {
                value = System.Drawing.Color.FromArgb(data[position + 3], data[position], data[position + 1], data[position + 2]);
                position += 4;
            } else if (type == typeof(int)) {
                value = BitConverter.ToInt32(FromWireOrder(data, position, 4), 0);
                position += 4;
            } else if (type == typeof(long)) {
                value = BitConverter.ToInt64(FromWireOrder(data, position, 8), 0);
                position += 8;
            } else if (type == typeof(float)) {
                value = BitConverter.ToSingle(FromWireOrder(data, position, 4), 0);
                position += 4;
            } else if (type == typeof(double)) {
                value = BitConverter.ToDouble(FromWireOrder(data, position, 8), 0);
                position += 8;
            } else if (type == typeof(char)) {
                value = (char) BitConverter.ToInt32(FromWireOrder(data, position, 4), 0);
                position += 4;
            } else {
                throw new ArgumentException("Invalid argument type");
            }
            return (T) value;
        }

        //
        // Add zero bytes until the length is a multiple of 4.
        //
        public static void AppendPadding(List<byte> bytes) {
            while (bytes.Count % 4 != 0) {
                bytes.Add(0);
            }
        }

        private static int Padded(int position) {
            return (position + 3) / 4 * 4;
        }

        // Numbers travel in the order ByteOrder names, as in Timestamp.
        private static byte[] ToWireOrder(byte[] bytes) {
            if (BitConverter.IsLittleEndian != ByteOrder.IsLittleEndian) {
                bytes = DataHelper.ReverseBytes(bytes);
            }
            return bytes;
        }

        private static byte[] FromWireOrder(byte[] data, int position, int length) {
            return ToWireOrder(DataHelper.Slice(data, position, length));
        }

        private IPEndPoint source;
        private string address;
        private List<object> arguments;
    }
}
