/*
 * Converts a stored controller description into a runtime configuration, classifies actions by
 * key, and opens or closes every known MIDI port. BuildConfiguration finds the stored controller
 * whose name matches through ControllerFilter and creates one input-device record for it. For each
 * of that controller's controls, it builds a ControlMIDI and resolves an action in a fixed order:
 * shortcut match, then name-keyed templates, then ControlActionFilter. It reads the shared
 * shortcuts and actions collections, and each resolved action becomes a Mapeado on the device. The
 * port methods walk the input list first and then the output list.
 */
#pragma warning disable 1591

namespace App.Midi
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using Core.Modelo;
    using SolvoTra.ModeloV1;

    internal partial class DefaultActions : SettingsStore
    {
        /// <summary>
        /// True when the action matches one of seven table keys. The first six are the same keys
        /// DicAlty uses as templates in BuildConfiguration, and for those the result comes from a
        /// table constant rather than a literal true. The matched index in indice is ignored.
        /// </summary>
        public static bool IsRecordAction(Accion accion)
        {
            int indice;
            if (Accion.TryMatchKey(accion, StringTable.Get(16398), out indice)
                || Accion.TryMatchKey(accion, StringTable.Get(16425), out indice)
                || Accion.TryMatchKey(accion, StringTable.Get(16452), out indice)
                || Accion.TryMatchKey(accion, StringTable.Get(16473), out indice)
                || Accion.TryMatchKey(accion, StringTable.Get(16494), out indice)
                || Accion.TryMatchKey(accion, StringTable.Get(16513), out indice))
            {
                return ConstantTable.Get(6580) != 0;
            }
            // The seventh key returns its match result directly, so an action matching no key
            // gives false.
            return Accion.TryMatchKey(accion, StringTable.Get(16534), out indice);
        }

        /// <summary>
        /// Same shape as IsRecordAction: six keys yield a table constant, a seventh yields its own
        /// match result, and the index output is discarded.
        /// </summary>
        public static bool IsTransportAction(Accion accion)
        {
            int indice;
            if (Accion.TryMatchKey(accion, StringTable.Get(16557), out indice)
                || Accion.TryMatchKey(accion, StringTable.Get(16636), out indice)
                || Accion.TryMatchKey(accion, StringTable.Get(16715), out indice)
                || Accion.TryMatchKey(accion, StringTable.Get(16788), out indice)
                || Accion.TryMatchKey(accion, StringTable.Get(16861), out indice)
                || Accion.TryMatchKey(accion, StringTable.Get(16932), out indice))
            {
                return ConstantTable.Get(6584) != 0;
            }
            return Accion.TryMatchKey(accion, StringTable.Get(17005), out indice);
        }

        /// <summary>
        /// Returns null when no stored controller matches controllerName, and no device or mappings
        /// are built in that case.
        /// </summary>
        public Configuracion BuildConfiguration(string controllerName)
        {
            ControllerFilter filtro = new ControllerFilter();
            filtro.ControllerName = controllerName;
            Configuracion c = null;
            // Maps control names to format templates whose placeholder receives Indice shifted by
            // a table constant.
            Dictionary<string, string> DicSinAlty = new Dictionary<string, string>();
            DicSinAlty[StringTable.Get(18570)] = StringTable.Get(14848);
            DicSinAlty[StringTable.Get(18583)] = StringTable.Get(16159);
            DicSinAlty[StringTable.Get(18594)] = StringTable.Get(16196);
            DicSinAlty[StringTable.Get(18615)] = StringTable.Get(16241);
            DicSinAlty[StringTable.Get(18638)] = StringTable.Get(14867);
            DicSinAlty[StringTable.Get(18647)] = StringTable.Get(14884);
            // Templates here receive the raw Indice. These are the keys IsRecordAction tests, so
            // actions resolved this way are the ones it recognises.
            Dictionary<string, string> DicAlty = new Dictionary<string, string>();
            DicAlty[StringTable.Get(18658)] = StringTable.Get(16398);
            DicAlty[StringTable.Get(18677)] = StringTable.Get(16425);
            DicAlty[StringTable.Get(18696)] = StringTable.Get(16452);
            DicAlty[StringTable.Get(18709)] = StringTable.Get(16473);
            DicAlty[StringTable.Get(18722)] = StringTable.Get(16494);
            DicAlty[StringTable.Get(18733)] = StringTable.Get(16513);
            DicAlty[StringTable.Get(18746)] = StringTable.Get(16534);
            // The single entry is used verbatim as a lookup key, with no formatting.
            Dictionary<string, string> DicAltyGeneral = new Dictionary<string, string>();
            DicAltyGeneral[StringTable.Get(18761)] = StringTable.Get(16334);
            // With several controllers of the same name, only the first in Items order is
            // converted.
            Controladora controldelecturaconfig = ControllerConfig.Current.Items.Where(filtro.MatchesController).FirstOrDefault();
            if (null != controldelecturaconfig)
            {
                c = GetConfiguration();
                c.Nombre = controldelecturaconfig.Nombre;
                MidiControllerT1 Registro = new MidiControllerT1();
                Registro.Nombre = controldelecturaconfig.Nombre;
                // A new Guid on each call means repeated builds give different device ids. Every
                // ControlMIDI below copies this id into IdDispositivo.
                Registro.Id = Guid.NewGuid().ToString();
                if (controldelecturaconfig.MackieControl)
                {
                    Registro.Modelo = (ModelosControladoresMIDIEnum)ConstantTable.Get(6588);
                }
                else
                {
                    Registro.Modelo = (ModelosControladoresMIDIEnum)ConstantTable.Get(6592);
                    // UsarCanal becomes 1 or 0 and is compared with a table constant. Only this
                    // branch sets IgnorarCanal explicitly.
                    Registro.IgnorarCanal = (controldelecturaconfig.UsarCanal ? 1 : 0) == ConstantTable.Get(6596);
                }
                c.DispositivosEntrada.Add(Registro);
                foreach (SolvoTra.ModeloV1.Control ControlconMapeo in controldelecturaconfig.Controles)
                {
                    ControlActionFilter filtroaccion = new ControlActionFilter();
                    filtroaccion.Control = ControlconMapeo;
                    ShortcutFilter filtroshortcut = new ShortcutFilter();
                    ControlMIDI controlclase = new ControlMIDI();
                    controlclase.IdDispositivo = Registro.Id;
                    controlclase.TipoMensajeMIDI = (TiposMensajesMIDIEnum)filtroaccion.Control.TipoMensaje;
                    // Splits the stored address into channel and address when the model is the
                    // generic enum value or the channel is not ignored. For a stored value v,
                    // Canal is v divided by one table constant (integer division) and Direccion is
                    // v modulo another. A null stored address counts as 0.
                    if (Registro.Modelo == ModelosControladoresMIDIEnum.MackieControlGenerico || !Registro.IgnorarCanal)
                    {
                        controlclase.Canal = new int?(filtroaccion.Control.MessageAddress.Direccion.GetValueOrDefault() / ConstantTable.Get(6600));
                        // For the one message type equal to the constant, Direccion stays null and
                        // only Canal is set.
                        if ((int)controlclase.TipoMensajeMIDI != ConstantTable.Get(6604))
                        {
                            controlclase.Direccion = new int?(filtroaccion.Control.MessageAddress.Direccion.GetValueOrDefault() % ConstantTable.Get(6608));
                        }
                    }
                    else
                    {
                        // When the channel is ignored, the whole stored value becomes the address
                        // and Canal is left null.
                        controlclase.Direccion = new int?(filtroaccion.Control.MessageAddress.Direccion.GetValueOrDefault());
                    }
                    controlclase.ValorMin = new int?(filtroaccion.Control.ValorMinimo);
                    controlclase.ValorMax = new int?(filtroaccion.Control.ValorMaximo);
                    Accion miaccion = null;
                    // The assignment inside the test loads the filter, so only controls that are
                    // ControlShortcut search the shortcuts list.
                    if ((filtroshortcut.ControlShortcut = filtroaccion.Control as ControlShortcut) != null)
                    {
                        miaccion = shortcuts.Where(filtroshortcut.MatchesShortcut).FirstOrDefault();
                    }
                    // Name-based lookups run only when no shortcut matched. The dictionaries are
                    // checked in order, so the first one holding the name wins.
                    if (miaccion == null)
                    {
                        if (DicSinAlty.ContainsKey(filtroaccion.Control.Nombre))
                        {
                            Dictionary<string, Accion> acciones = actions;
                            string prefijo = DicSinAlty[filtroaccion.Control.Nombre];
                            // Indice is nullable, so a null index gives a null sufijo.
                            // string.Format then renders that argument as an empty string.
                            int? sufijo = filtroaccion.Control.Indice + ConstantTable.Get(6612);
                            miaccion = ActionLookup.Find(acciones, string.Format(prefijo, sufijo));
                        }
                        else if (DicAlty.ContainsKey(filtroaccion.Control.Nombre))
                        {
                            miaccion = ActionLookup.Find(actions, string.Format(DicAlty[filtroaccion.Control.Nombre], filtroaccion.Control.Indice));
                        }
                        else if (DicAltyGeneral.ContainsKey(filtroaccion.Control.Nombre))
                        {
                            miaccion = ActionLookup.Find(actions, DicAltyGeneral[filtroaccion.Control.Nombre]);
                        }
                    }
                    // The last fallback scans every action with ControlActionFilter and takes the
                    // first match in dictionary enumeration order.
                    if (miaccion == null)
                    {
                        miaccion = actions.Values.Where(filtroaccion.MatchesAction).FirstOrDefault();
                    }
                    // A control with no resolved action produces no mapping, and its ControlMIDI
                    // is discarded.
                    if (miaccion != null)
                    {
                        Mapeado newmapeo = new Mapeado(miaccion, controlclase);
                        Registro.Mapeados.Add(newmapeo);
                    }
                }
            }
            return c;
        }

        /// <summary>
        /// Every input and output port is tried, even after one fails, so a single faulty port does not
        /// leave the others closed. ok starts from a table value and is only ever reassigned on
        /// failure, never reset.
        /// </summary>
        public static bool OpenMidiPorts()
        {
            bool ok = ConstantTable.Get(6616) != 0;
            // Input ports are processed before output ports. The IsOpen check keeps an already open
            // port from being opened again.
            foreach (MidiDeviceEntry entradait in MidiDeviceEntry.InputDevices)
            {
                // Entries whose Device is not a MidiInputPort are skipped without affecting ok.
                MidiInputPort dispositivo = entradait.Device as MidiInputPort;
                if (dispositivo != null)
                {
                    try
                    {
                        if (!dispositivo.IsOpen)
                            dispositivo.Open();
                    }
                    catch (Exception)
                    {
                        ok = ConstantTable.Get(6620) != 0;
                    }
                }
            }
            foreach (MidiDeviceEntry salidait in MidiDeviceEntry.OutputDevices)
            {
                // Output entries are filtered the same way, by casting to MidiOutputPort.
                MidiOutputPort manejador = salidait.Device as MidiOutputPort;
                if (manejador != null)
                {
                    try
                    {
                        if (!manejador.IsOpen)
                            manejador.Open();
                    }
                    catch (Exception)
                    {
                        ok = ConstantTable.Get(6624) != 0;
                    }
                }
            }
            return ok;
        }

        /// <summary>
        /// This mirrors OpenMidiPorts: every entry is attempted, failures only change ok,
        /// and only open ports are closed.
        /// </summary>
        public static bool CloseMidiPorts()
        {
            bool ok = ConstantTable.Get(6628) != 0;
            foreach (MidiDeviceEntry entradait in MidiDeviceEntry.InputDevices)
            {
                MidiInputPort dispositivo = entradait.Device as MidiInputPort;
                if (dispositivo != null)
                {
                    try
                    {
                        // Closing is attempted only on open ports, so ports already closed cause
                        // no call and no failure.
                        if (dispositivo.IsOpen)
                            dispositivo.Close();
                    }
                    catch (Exception)
                    {
                        ok = ConstantTable.Get(6632) != 0;
                    }
                }
            }
            foreach (MidiDeviceEntry salidait in MidiDeviceEntry.OutputDevices)
            {
                MidiOutputPort manejador = salidait.Device as MidiOutputPort;
                if (manejador != null)
                {
                    try
                    {
                        if (manejador.IsOpen)
                            manejador.Close();
                    }
                    catch (Exception)
                    {
                        ok = ConstantTable.Get(6636) != 0;
                    }
                }
            }
            return ok;
        }

        /// <summary>
        /// Holds the resolve arguments so that MatchesAssembly can be passed as a one-argument
        /// predicate, for example to Where over loaded assemblies. Args must be set before the
        /// predicate runs, because MatchesAssembly reads Args.Name.
        /// </summary>
        private sealed class AssemblyResolveHelper
        {
            public System.ResolveEventArgs Args;

            public AssemblyResolveHelper()
            {
            }

            internal bool MatchesAssembly(Assembly assembly)
            {
                // Compares with ordinal, case-sensitive string equality on the full display name,
                // so a partial or differently cased name does not match.
                return assembly.FullName == Args.Name;
            }
        }

        private sealed partial class ControllerFilter
        {
            /// <summary>
            /// Set by BuildConfiguration before the filter's MatchesController is handed to Where
            /// over the stored controllers.
            /// </summary>
            public string ControllerName;

            public ControllerFilter()
            {
            }
        }
    }

    #pragma warning restore 1591
}
