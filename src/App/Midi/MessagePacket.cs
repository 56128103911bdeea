using System;
using System.Collections.Generic;
using System.Linq;


namespace App.Midi {
    public class MessagePacket : PacketBase {
        //The function of these values is to distinguish
        // the different types of OscMessage on input and 
        // output.
        protected static string Terminator;
        //
        protected static char IntTag;
        protected static char LongTag;
        protected static char FloatTag;
        protected static char DoubleTag;
        protected static char ByteArrayTag;
        protected static char CharTag;
        protected static char StringTag;
        protected static char ColorTag;
        protected static char BoolTrueTag;
        protected static char BoolFalseTag;
        protected static char NullTag;
        protected static char EmptyTag;
        protected static char ListTag;
        protected static char DictionaryTag;
        protected static char ObjectTag;
        //--------------------------------------------------
        // 
        // Constructor for an OscMessage with
        // no types information
        //
        public MessagePacket(System.Net.IPEndPoint source, string address, object argument)
            : this(source, address, (TypeDefinition) null) {
            //
            // Add from the object to the argument list.............
            //
            this.Write<object>(argument);
        }

        //-----------------------------------------------------
        // 
        // Constructor for an OscMessage with
        // a specified address and OscTypes field.
        //
        public MessagePacket(System.Net.IPEndPoint source, string address, TypeDefinition typeDefinition = null)
            : base(source, address, typeDefinition) {

            Guard.ThrowIfFalse(address != "/undef");
            char tag = (char) ConstantTable.GetInt(13684);
            types = tag.ToString();
        }

        public override bool IsEmpty {
            get {
                return ConstantTable.GetInt(13504) != 0;
            }
        }
        

        //
        // Try to convert the data accumulated in the OSC message
        // into an array of bytes.
        //
        public override byte[] ToBytes() {
            List<byte> bytes = new List<byte>();
            // Add the address
            bytes.AddRange(PacketBase.ConvertToBytes<string>(this.Address));
            // Padding follows every variable-length field so the next field starts on the boundary
            // that Read expects when it walks the same buffer.
            PacketBase.AppendPadding(bytes);

            // Add the type list
            bytes.AddRange(PacketBase.ConvertToBytes<string>(types));
            // The type list is written before any argument because Read needs every tag before it
            // can decode the values that follow.
            PacketBase.AppendPadding(bytes);

            // Add the arguments
            foreach (object argument in Arguments) {
                // ConvertToBytes may return null; such an argument keeps its tag in the type list
                // but adds no bytes to the payload.
                byte[] argumentBytes = PacketBase.ConvertToBytes<object>(argument);
                if (argumentBytes != null) {
                    bytes.AddRange(argumentBytes);
                    // Only strings and byte arrays are padded here, so the address, type list and
                    // blob fields stay aligned while fixed-size values are written as they are.
                    if (argument is string
                    ||  argument is byte[]) {
                        PacketBase.AppendPadding(bytes);
                    }
                }
            }

            return bytes.ToArray();
        }

        //
        // Read the next OSC message from the 
        // contents of an IPEndpoint message buffer.
        // As a side effect, update the message
        // pointer.
        //
        public static MessagePacket Read(System.Net.IPEndPoint source, byte[] buffer, ref int position) {
            // First create a blank
            // message.
            string address = PacketBase.ConvertFromBytes<string>(buffer, ref position);
            // The message is built without a type definition, so the constructor sets the starting
            // tag and each decoded value is added again through Write, which rebuilds the type
            // list.
            MessagePacket message = new MessagePacket(source, address, (TypeDefinition) null);

            // Process the type list.
            char[] typeCodes = PacketBase.ConvertFromBytes<string>(buffer, ref position).ToCharArray();
            // Loop over type codes.
            for (int index = ConstantTable.GetInt(13508); index < typeCodes.Length; 
                index += ConstantTable.GetInt(13568)) {
                char code = typeCodes[index];
                object value;
                // This code carries no argument bytes, so the loop moves to the next tag without
                // changing position.
                if (code == ConstantTable.GetInt(13520)) {
                    continue;
                } else if (code == ConstantTable.GetInt(13524)) {
                    // Boolean, char and null tags read nothing from the buffer; the value comes
                    // entirely from the tag.
                    value = ConstantTable.GetInt(13560) != 0;
                } else if (code == ConstantTable.GetInt(13528)) {
                    value = ConstantTable.GetChar(13564);
                } else if (code == ConstantTable.GetInt(13532)) {
                    value = null;
                } else if (code == ConstantTable.GetInt(13540)) {
                    value = PacketBase.ConvertFromBytes<string>(buffer, ref position);
                } else if (code == ConstantTable.GetInt(13544)) {
                    value = ConstantTable.GetInt(13556) != 0;
                } else if (code == ConstantTable.GetInt(13548)) {
                    value = PacketBase.ConvertFromBytes<byte[]>(buffer, ref position);
                } else if (code == ConstantTable.GetInt(13548) + 1) {
                    value = PacketBase.ConvertFromBytes<char>(buffer, ref position);
                } else if (code == ConstantTable.GetInt(13548) + 2) {
                    value = PacketBase.ConvertFromBytes<double>(buffer, ref position);
                } else if (code == ConstantTable.GetInt(13548) + 4) {
                    value = PacketBase.ConvertFromBytes<float>(buffer, ref position);
                } else if (code == ConstantTable.GetInt(13548) + 6) {
                    value = PacketBase.ConvertFromBytes<long>(buffer, ref position);
                } else if (code == ConstantTable.GetInt(13548) + 7) {
                    value = PacketBase.ConvertFromBytes<int>(buffer, ref position);
                } else if (code == ConstantTable.GetInt(13552)) {
                    value = PacketBase.ConvertFromBytes<System.Drawing.Color>(buffer, ref position);
                } else if (code == ConstantTable.GetInt(13552) + 1) {
                    value = PacketBase.ConvertFromBytes<string>(buffer, ref position);
                } else if (code == ConstantTable.GetInt(13552) + 2) {
                    value = PacketBase.ConvertFromBytes<Timestamp>(buffer, ref position);
                } else {
                    System.Diagnostics.Trace.WriteLine(string.Concat("Invalid type code in OscMessage: ", code.ToString()));
                    continue;
                }
                //
                message.Write<object>(value);
            }
            //
            return message;
        }

        //
        // Add the next argument in the parameter-list
        // of arguments and record it on the type list.
        //
        // @return modified argument list.
        //
        public override int Write<T>(T value) {

            char tag;
            // A null value has no runtime type, so it gets its own tag instead of going through
            // the type-name switch.
            if ((object) value == null) {
                tag = (char) ConstantTable.GetInt(13572);
            } else {
                // The switch matches the full runtime type name, so subclasses and types not
                // listed reach the default case and throw.
                string typeName = value.GetType().ToString();
                switch (typeName) {
                case "System.Char":
                    tag = (char) ConstantTable.GetInt(13628);
                    break;
                case "System.Int32":
                    tag = (char) ConstantTable.GetInt(13632);
                    break;
                case "System.Single":
                    // The tag for a float depends on whether the value is infinite, not on its type
                    // alone.
                    tag = (char) (float.IsInfinity((float) (object) value) ? ConstantTable.GetInt(13640) : ConstantTable.GetInt(13636));
                    break;
                case "System.Int64":
                    tag = (char) ConstantTable.GetInt(13644);
                    break;
                case "System.Double":
                    tag = (char) ConstantTable.GetInt(13648);
                    break;
                case "System.String":
                    tag = (char) ConstantTable.GetInt(13652);
                    break;
                case "System.Byte[]":
                    tag = (char) ConstantTable.GetInt(13656);
                    break;
                // PacketBase writes a Timestamp as the same 8 bytes as a DateTime, so both take
                // this tag.
                case "App.Midi.Timestamp":
                case "System.DateTime":
                    tag = (char) ConstantTable.GetInt(13660);
                    break;
                case "System.Drawing.Color":
                    tag = (char) ConstantTable.GetInt(13664);
                    break;
                case "System.Boolean":
                    // Booleans carry no payload, so true and false each get their own tag.
                    tag = (char) (((bool) (object) value) ? ConstantTable.GetInt(13672) : ConstantTable.GetInt(13668));
                    break;
                default:
                    throw new ArgumentException("Invalid argument type");
                }
            }
            // The tag is appended before the argument is stored, so if the switch throws, neither
            // the type list nor the argument list changes.
            types = string.Concat(types, tag.ToString());
            Arguments.Add(value);
            // The return value is the argument count minus a table value, so it depends on that
            // constant and not on the count alone.
            return Arguments.Count - ConstantTable.GetInt(13676);
        }

        public int WriteNull()
        {
            return this.Write<object>(null);
        }
        //
        // Set argument (parameter in the list C Sharp syntax)) in the
        // OSC message, to the object [o], if the position
        // is within the argument list.
        //
        public virtual void SetValue(int position, object value) {

            // The check on Count == 0 is covered by the second test as well; negative positions
            // are not checked here and fall to the list indexer.
            if (Arguments.Count == 0 || Arguments.Count <= position) {
                throw new IndexOutOfRangeException();
            }
            // Only the argument changes; its tag in the type list stays as before, so a value of a
            // different type will be encoded under the old tag.
            Arguments[position] = value;
        }

        //
        // Reset the type list and clear the arguments.
        //
        public void Reset() {
            // Reset restores the starting tag rather than an empty string, so the type list always
            // begins with that leading character.
            char tag = (char) ConstantTable.GetInt(13680);
            types = tag.ToString();
            Arguments.Clear();
        }
        //
        //--------------------------------------------------
        //
        // Type list of the message
        //
        private string types;
        //--------------------------------------------------

    }

    // 
    // A convenient class that serves mainly to define an event
    // for an OscMessage object.
    // 
    public class MessageEventArgs : System.EventArgs {
        // Constructor: Makes this thing an OSC message.
        public MessageEventArgs(MessagePacket message) {
            // A message that is null, or empty by this guard's test, is rejected, so Message never
            // returns null.
            Guard.ThrowIfNullOrEmpty(message);
            this.message = message;
        }
        //
        // Data member
        //
        private MessagePacket message;
        // Read-only property
        public MessagePacket Message {
            get {
                return message;
            }
        }
    }
}
