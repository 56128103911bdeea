/*
 * Fills the store's action catalogue: it builds Accion objects for navigation, beat-division and
 * time-unit commands, numbered MEV actions, processing and pulse actions, named shortcut slots and
 * keyboard combinations, and files each in the actions dictionary under its display name. Global
 * items and keyboard combinations are first appended to the globalActions and shortcuts lists.
 * Each of those lists is then walked whole to stamp a type or name and register the item, so
 * entries already in those lists get the same treatment. The global section inserts with Add,
 * while every later section assigns through the indexer. So later sections replace any entry whose
 * name they reuse.
 */
using System.Collections.Generic;
using System.Windows.Input;
using Core.Modelo;

namespace App.Midi
{
    internal partial class DefaultActions : SettingsStore
    {
        /// <summary>
        /// Returns nothing; its whole result is the change it makes to the store's globalActions,
        /// shortcuts and actions members, which it both reads and writes.
        /// </summary>
        private void SeedActions()
        {
            // A single list holding only Mode.Shortcut. The final loop gives this same instance to
            // every shortcut's Modos, so a change to the list made through any one shortcut shows
            // up in all of them.
            List<Mode> modosShortcut = new List<Mode>();
            modosShortcut.Add(Mode.Shortcut);

            // Each display name here also becomes the dictionary key. The names must differ from
            // each other and from keys already in actions, since the loop below registers them
            // with Add. The initializer order is the order in which they are appended.
            List<Accion> misGlobal = new List<Accion>
            {
                new Accion { NombreGUI_CBBox_Actual = "Up" },
                new Accion { NombreGUI_CBBox_Actual = "Up Hold" },
                new Accion { NombreGUI_CBBox_Actual = "Down" },
                new Accion { NombreGUI_CBBox_Actual = "Down Hold" },
                new Accion { NombreGUI_CBBox_Actual = "Left" },
                new Accion { NombreGUI_CBBox_Actual = "Left Hold" },
                new Accion { NombreGUI_CBBox_Actual = "Right" },
                new Accion { NombreGUI_CBBox_Actual = "Right Hold" },
                new Accion { NombreGUI_CBBox_Actual = "Set Beat Division 1/1" },
                new Accion { NombreGUI_CBBox_Actual = "Set Beat Division 1/2" },
                new Accion { NombreGUI_CBBox_Actual = "Set Beat Division 1/4" },
                new Accion { NombreGUI_CBBox_Actual = "Set Beat Division 1/8" },
                new Accion { NombreGUI_CBBox_Actual = "Set Beat Division 1/16" },
                new Accion { NombreGUI_CBBox_Actual = "Set Beat Division 1/32" },
                new Accion { NombreGUI_CBBox_Actual = "CBMDiv" },                
                new Accion { NombreGUI_CBBox_Actual = "Set Beat Division 1/64" },
                new Accion { NombreGUI_CBBox_Actual = "Set Beat Subdivision 1/1" },
                new Accion { NombreGUI_CBBox_Actual = "Set Beat Subdivision 1/2" },
                new Accion { NombreGUI_CBBox_Actual = "Set Beat Subdivision 1/4" },
                new Accion { NombreGUI_CBBox_Actual = "Set Beat Subdivision 1/8" },
                new Accion { NombreGUI_CBBox_Actual = "Set Beat Subdivision 1/16" },
                new Accion { NombreGUI_CBBox_Actual = "Set Beat Subdivision 1/32" },
                new Accion { NombreGUI_CBBox_Actual = "Set Beat Subdivision 1/64" },
                new Accion { NombreGUI_CBBox_Actual = "Set Time Units" },
                new Accion { NombreGUI_CBBox_Actual = "Time Units Front" },
                new Accion { NombreGUI_CBBox_Actual = "Time Units Back" },
                new Accion { NombreGUI_CBBox_Actual = "Time Units: Bar" },
                new Accion { NombreGUI_CBBox_Actual = "Time Units: Beat" },
                new Accion { NombreGUI_CBBox_Actual = "Time Units: Division" },
                new Accion { NombreGUI_CBBox_Actual = "Time Units: Subdivision" },
                new Accion { NombreGUI_CBBox_Actual = "Time Units: Secondary Counter" },
                new Accion { NombreGUI_CBBox_Actual = "Time Units: Minutes" },
                new Accion { NombreGUI_CBBox_Actual = "Time Units: Seconds" },
                new Accion { NombreGUI_CBBox_Actual = "Time Units: Milliseconds" },
                new Accion { NombreGUI_CBBox_Actual = "Time Units: BPM" },
                new Accion { NombreGUI_CBBox_Actual = "Time Units: Samples" },
                new Accion { NombreGUI_CBBox_Actual = "Time Units: HMSF" },
                new Accion { NombreGUI_CBBox_Actual = "Time Units: BBT" },
                new Accion { NombreGUI_CBBox_Actual = "Time Units: LTC" },
                new Accion { NombreGUI_CBBox_Actual = "Time Units: MTC" },
                new Accion { NombreGUI_CBBox_Actual = "Time Units: MIDI" },
                new Accion { NombreGUI_CBBox_Actual = "Time Units All" },
                new Accion {NombreGUI_CBBox_Actual = "Left Window Divider Open/Close"},
                new Accion {NombreGUI_CBBox_Actual = "Left Window Divider Open"},
                new Accion {NombreGUI_CBBox_Actual = "Left Window Divider Close"},
                new Accion {NombreGUI_CBBox_Actual = "Right Window Divider Open/Close"},
                new Accion {NombreGUI_CBBox_Actual = "Right Window Divider Open"},
                new Accion {NombreGUI_CBBox_Actual = "Right Window Divider Close"},
                new Accion {NombreGUI_CBBox_Actual = "Left Panel-Show/Hide"},
                new Accion {NombreGUI_CBBox_Actual = "Right Panel - Show/Hide"},
            };

            // Appending keeps whatever globalActions already held at the front of the list, and
            // the loop below visits those older items along with the new ones.
            globalActions.AddRange(misGlobal);

            // Tipo is forced to Global for every item in globalActions, including any that were there
            // before misGlobal was appended.
            foreach (Accion accionGlobal in globalActions)
            {
                accionGlobal.Tipo = TipoAccion.Global;
                // Add throws on a duplicate key, unlike the indexer used in the later sections. So
                // this loop fails if globalActions already held an entry whose name is in actions, or
                // if this method runs a second time on the same store.
                actions.Add(accionGlobal.NombreGUI_CBBox_Actual, accionGlobal);
            }


            // Runs i from 1 to 128 inclusive and makes three MEV actions per number, 384 in all.
            // For i = 1 the keys are "Play 1", "Change Commands 1" and "Change ColorBank 1".
            for (int i = 1; i < 129; i++)
            {
                Accion tempPlay = new Accion();
                tempPlay.NombreGUI_CBBox_Actual = ("Play " + i);
                tempPlay.Tipo = TipoAccion.MEV;
                // The indexer inserts or replaces. An existing entry with the same name is
                // overwritten silently instead of raising an error as Add does in the global loop.
                actions[tempPlay.NombreGUI_CBBox_Actual] = tempPlay;

                Accion tempCommands = new Accion();
                tempCommands.NombreGUI_CBBox_Actual = ("Change Commands " + i);
                tempCommands.Tipo = TipoAccion.MEV;
                actions[tempCommands.NombreGUI_CBBox_Actual] = tempCommands;

                Accion tempColorBank = new Accion();
                tempColorBank.NombreGUI_CBBox_Actual = ("Change ColorBank " + i);
                tempColorBank.Tipo = TipoAccion.MEV;
                actions[tempColorBank.NombreGUI_CBBox_Actual] = tempColorBank;
            }


            // Each string becomes both the Accion's display name and its key, with type MEV. The
            // processing, pulse and shortcut-name groups below repeat this pattern and differ only
            // in the type they assign.
            string[] infoGeneral = { "Multi Select", "Transpose", "Velocity", "Duration" };
            foreach (string unaAccion in infoGeneral)
            {
                Accion accion = new Accion();
                accion.NombreGUI_CBBox_Actual = unaAccion;
                accion.Tipo = TipoAccion.MEV;
                actions[unaAccion] = accion;
            }


            string[] infoProcesamiento = { "Process First", "Process Last", "Process Border", "Process Middle", "Process All", "Pos Message", "Pos Last", "Process Last" };
            foreach (string unaAccion in infoProcesamiento)
            {
                Accion accion = new Accion();
                accion.NombreGUI_CBBox_Actual = unaAccion;
                accion.Tipo = TipoAccion.MEV;
                actions[unaAccion] = accion;
            }

            // Same pattern, typed TipoAccion.Pulso. These names share one keyspace with every
            // other group, so a name reused here replaces the earlier entry in actions.
            string[] infoPulso = { "Color Remote Up/Down", "Set Color", "Show Pulse", "Pulse Downbeat", "Pulse Beat", "Pulse Subdivision", "Pulse Note", "Play back" };
            foreach (string unaAccion in infoPulso)
            {
                Accion accion = new Accion();
                accion.NombreGUI_CBBox_Actual = unaAccion;
                accion.Tipo = TipoAccion.Pulso;
                actions[unaAccion] = accion;
            }

            // 29 names: Undo, Redo and History, then 25 ten-wide ranges from "Set 1-10" to "Set
            // 241-250", and a final short range "Set 251-256". They are plain entries typed
            // Shortcut, separate from the key combinations built next.
            string[] infoShortcut = { "Undo", "Redo", "History", "Set 1-10", "Set 11-20", "Set 21-30", "Set 31-40" , "Set 41-50" , "Set 51-60" , "Set 61-70"
                , "Set 71-80" , "Set 81-90" , "Set 91-100" , "Set 101-110" , "Set 111-120" , "Set 121-130" , "Set 131-140" , "Set 141-150" , "Set 151-160" , "Set 161-170"
                , "Set 171-180" , "Set 181-190" , "Set 191-200" , "Set 201-210" , "Set 211-220" , "Set 221-230" , "Set 231-240" , "Set 241-250" , "Set 251-256" };

            foreach (string unaAccion in infoShortcut)
            {
                Accion accion = new Accion();
                accion.NombreGUI_CBBox_Actual = unaAccion;
                accion.Tipo = TipoAccion.Shortcut;
                actions[unaAccion] = accion;
            }

            // 35 key combinations: Ctrl+A, Shift+F1, Ctrl+F1, then F1 to F10 under each of Alt,
            // Shift+Alt and Ctrl+Alt, and Ctrl+Alt with Plus and with Minus. Name is only one part
            // of the dictionary key composed in the loop below.
            List<AccionShortcut> listaShortcuts = new List<AccionShortcut>
            {
                new AccionShortcut {Key = Key.A, Ctrl = true, Name = "Ctrl + A"},

                new AccionShortcut {Key = Key.F1, Shift = true, Name = "Shift + F1"},

                new AccionShortcut {Key = Key.F1, Ctrl = true, Name = "Ctrl + F1" },

                new AccionShortcut {Key = Key.F1, Alt = true, Name = "Alt + F1" },
                new AccionShortcut {Key = Key.F2, Alt = true, Name = "Alt + F2" },
                new AccionShortcut {Key = Key.F3, Alt = true, Name = "Alt + F3" },
                new AccionShortcut {Key = Key.F4, Alt = true, Name = "Alt + F4" },
                new AccionShortcut {Key = Key.F5, Alt = true, Name = "Alt + F5" },
                new AccionShortcut {Key = Key.F6, Alt = true, Name = "Alt + F6" },
                new AccionShortcut {Key = Key.F7, Alt = true, Name = "Alt + F7" },
                new AccionShortcut {Key = Key.F8, Alt = true, Name = "Alt + F8" },
                new AccionShortcut {Key = Key.F9, Alt = true, Name = "Alt + F9" },
                new AccionShortcut {Key = Key.F10, Alt = true, Name = "Alt + F10" },

                new AccionShortcut {Key = Key.F1, Alt = true, Shift = true, Name = "Shift + Alt + F1" },
                new AccionShortcut {Key = Key.F2, Alt = true, Shift = true, Name = "Shift + Alt + F2" },
                new AccionShortcut {Key = Key.F3, Alt = true, Shift = true, Name = "Shift + Alt + F3" },
                new AccionShortcut {Key = Key.F4, Alt = true, Shift = true, Name = "Shift + Alt + F4" },
                new AccionShortcut {Key = Key.F5, Alt = true, Shift = true, Name = "Shift + Alt + F5" },
                new AccionShortcut {Key = Key.F6, Alt = true, Shift = true, Name = "Shift + Alt + F6" },
                new AccionShortcut {Key = Key.F7, Alt = true, Shift = true, Name = "Shift + Alt + F7" },
                new AccionShortcut {Key = Key.F8, Alt = true, Shift = true, Name = "Shift + Alt + F8" },
                new AccionShortcut {Key = Key.F9, Alt = true, Shift = true, Name = "Shift + Alt + F9" },
                new AccionShortcut {Key = Key.F10, Alt = true, Shift = true, Name = "Shift + Alt + F10" },

                new AccionShortcut {Key = Key.F1, Alt = true, Ctrl = true, Name = "Ctrl + Alt + F1" },
                new AccionShortcut {Key = Key.F2, Alt = true, Ctrl = true, Name = "Ctrl + Alt + F2" },
                new AccionShortcut {Key = Key.F3, Alt = true, Ctrl = true, Name = "Ctrl + Alt + F3" },
                new AccionShortcut {Key = Key.F4, Alt = true, Ctrl = true, Name = "Ctrl + Alt + F4" },
                new AccionShortcut {Key = Key.F5, Alt = true, Ctrl = true, Name = "Ctrl + Alt + F5" },
                new AccionShortcut {Key = Key.F6, Alt = true, Ctrl = true, Name = "Ctrl + Alt + F6" },
                new AccionShortcut {Key = Key.F7, Alt = true, Ctrl = true, Name = "Ctrl + Alt + F7" },
                new AccionShortcut {Key = Key.F8, Alt = true, Ctrl = true, Name = "Ctrl + Alt + F8" },
                new AccionShortcut {Key = Key.F9, Alt = true, Ctrl = true, Name = "Ctrl + Alt + F9" },
                new AccionShortcut {Key = Key.F10, Alt = true, Ctrl = true, Name = "Ctrl + Alt + F10" },

                new AccionShortcut {Key = Key.Add, Alt = true, Ctrl = true, Name = "Ctrl + Alt + Plus" },
                new AccionShortcut {Key = Key.Subtract, Alt = true, Ctrl = true, Name = "Ctrl + Alt + Minus" },
            };

            // As with globalActions, any shortcuts already in the list stay in front, and the
            // following loop processes them again.
            shortcuts.AddRange(listaShortcuts);

            // Every shortcut in the list, new or already present, is renamed, gets the shared
            // Modos list and is registered. Tipo is not assigned here, so it keeps whatever value
            // the object already had.
            foreach (AccionShortcut accionShortcut in shortcuts)
            {

                // The key joins three parts with single spaces: Name, the text Teclado.TextoTecla
                // returns for this shortcut, and the string form of Modificadores. Two shortcuts
                // whose three parts match produce the same key, and the one visited later is the
                // one left in actions.
                accionShortcut.NombreGUI_CBBox_Actual = accionShortcut.Name + " " + Teclado.TextoTecla(accionShortcut) + " " + accionShortcut.Modificadores.ToString();
                accionShortcut.Modos = modosShortcut;
                actions[accionShortcut.NombreGUI_CBBox_Actual] = accionShortcut;
            }
        }

    }
}
