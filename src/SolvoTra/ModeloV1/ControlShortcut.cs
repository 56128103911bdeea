using System.Windows.Input;

namespace SolvoTra.ModeloV1
{
    /// <summary>
    /// Control que corresponde a una combinación de teclado.
    /// </summary>
    public class ControlShortcut : Control
    {
        private Key key;
        private bool ctrl;
        private bool alt;
        private bool shift;

        public Key Key { get => key; set => key = value; }
        public bool Ctrl { get => ctrl; set => ctrl = value; }
        public bool Alt { get => alt; set => alt = value; }
        public bool Shift { get => shift; set => shift = value; }
    }
}
