using App.Midi;
using Xunit;

namespace App.Midi.Tests
{
    public class EditorTests
    {
        // ConfigurationEditorWindowBase.Modo sets EsModoSeleccionable (and the expand-all button's state) from this rule:
        // only CC and BD count as selectable; the four view modes the editor switches between do not.
        [Theory]
        [InlineData(EditorMode.MODO_DISENIO, false)]
        [InlineData(EditorMode.CC, true)]
        [InlineData(EditorMode.BD, true)]
        public void OnlyCcAndBdAreSelectableModes(EditorMode mode, bool selectable)
        {
            Assert.Equal(selectable, ModeChecker.IsSelectedMode(mode));
        }
    }
}
