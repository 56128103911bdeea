using App.Midi;
using Xunit;

namespace App.Midi.Tests
{
    public class EditorTests
    {
        // MainWindow3.Modo sets EsModoSeleccionable (and the help button's state) from this rule:
        // only CC and BD count as selectable; the four view modes the editor switches between do not.
        [Theory]
        [InlineData(Option111.MODO_DISENIO, false)]
        [InlineData(Option111.CC, true)]
        [InlineData(Option111.BD, true)]
        public void OnlyCcAndBdAreSelectableModes(Option111 mode, bool selectable)
        {
            Assert.Equal(selectable, ModeChecker.IsSelectedMode(mode));
        }
    }
}
