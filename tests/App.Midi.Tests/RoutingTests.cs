using App.Midi;
using Core.Modelo;
using Xunit;

namespace App.Midi.Tests
{
    public class RoutingTests
    {
        // InputMapIndex files a toggle's mappings as on (Primary) and off (Secondary) by the slot
        // of the editor's panel they hold. The message type (here NoteOff) plays no part.
        [Theory]
        [InlineData(CONSTANTE.CONTROLES.VALOR_CAMBIO, TecnicaControl.EncenderControl)]
        [InlineData(CONSTANTE.CONTROLES.VALOR_TALKBACK, TecnicaControl.ApagarControl)]
        public void AToggleMappingIsOnOrOffByTheSlotValueItHolds(int valor, TecnicaControl expected)
        {
            var control = new ControlMIDI { TipoMensajeMIDI = TiposMensajesMIDIEnum.NoteOff, Canal = 1, Direccion = 20, ValorMin = valor, ValorMax = valor };

            Assert.Equal(expected, new Mapeado(new Accion { NombreGUI_CBBox_Actual = "BtnToggle 1" }, control).ObtenTecnicaControl());
        }
    }
}
