namespace App.Midi {
    //
    // Description of the type list of an OSC packet, handed to the
    // PacketBase constructor. Every packet the program builds passes
    // null, so MessagePacket writes its own type list.
    //
    public class TypeDefinition {
    }
}
