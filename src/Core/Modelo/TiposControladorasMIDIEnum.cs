/*
 * Three controller kinds, implicitly numbered 0 to 2 in declaration order.
 */
namespace Core.Modelo
{
    public enum TiposControladorasMIDIEnum
    {
        MackieControl,
        MidiGenerico,
        Boton,
    }
}
