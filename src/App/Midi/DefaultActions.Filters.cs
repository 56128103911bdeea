/*
 * Nested predicate classes that test whether a controller, an action or a shortcut corresponds to
 * a given model object by comparing fields against a reference value. ControlActionFilter and
 * ShortcutFilter get that reference through a public field, which must be set before their match
 * method runs.
 */
namespace App.Midi {
    
    
    internal partial class DefaultActions : SettingsStore {
        
        /// <summary>
        /// Matches a controller when its name equals ControllerName.
        /// </summary>
        private sealed partial class ControllerFilter {
            
            internal bool MatchesController(SolvoTra.ModeloV1.Controladora controladora) {
                return controladora.Nombre == ControllerName;
            }
        }
        
        private sealed class ControlActionFilter {
            
            public SolvoTra.ModeloV1.Control Control;
            
            public ControlActionFilter() {
            }
            
            internal bool MatchesAction(Core.Modelo.Accion accion) {
                // The action's current GUI name is converted with ToString, so this is a string
                // equality test against the control's name.
                return accion.NombreGUI_CBBox_Actual.ToString() == Control.Nombre;
            }
        }
        
        private sealed class ShortcutFilter {
            
            public SolvoTra.ModeloV1.ControlShortcut ControlShortcut;
            
            public ShortcutFilter() {
            }
            
            internal bool MatchesShortcut(Core.Modelo.AccionShortcut accionShortcut) {
                // Key and all three modifiers must be equal; the nested checks stop at the first
                // mismatch.
                if (accionShortcut.Key == ControlShortcut.Key) {
                    if (accionShortcut.Ctrl == ControlShortcut.Ctrl) {
                        if (accionShortcut.Alt == ControlShortcut.Alt) {
                            return accionShortcut.Shift == ControlShortcut.Shift;
                        }
                    }
                }
                // Any mismatch gives a result read from ConstantTable rather than a literal false.
                return ConstantTable.Get(26380) != 0;
            }
        }
    }
}
