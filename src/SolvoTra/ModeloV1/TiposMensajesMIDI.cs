/*
 * Values are explicit ints: NoDefinido is -1, the others 0 to 2.
 */
namespace SolvoTra.ModeloV1
{
    public enum TiposMensajesMIDI : int
    {
        NoDefinido = -1,
        ControlChange = 0,
        NoteOnOff = 1,
        PitchBend = 2,
    }
}
