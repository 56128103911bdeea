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
        /// The first six keys share one result taken from the constant table, whatever the action's
        /// index. Only the seventh key is tested on its own.
        /// </summary>
        public static bool IsRecordAction(Accion accion)
        {
            int indice;
            // These six keys are the same string-table entries stored as DicAlty values in
            // BuildConfiguration. If a key changes here, it must change there too, or record
            // actions will be mapped but not recognised.
            if (Accion.TryMatchKey(accion, StringTable.Get(16398), out indice)
                || Accion.TryMatchKey(accion, StringTable.Get(16425), out indice)
                || Accion.TryMatchKey(accion, StringTable.Get(16452), out indice)
                || Accion.TryMatchKey(accion, StringTable.Get(16473), out indice)
                || Accion.TryMatchKey(accion, StringTable.Get(16494), out indice)
                || Accion.TryMatchKey(accion, StringTable.Get(16513), out indice))
            {
                return ConstantTable.Get(6580) != 0;
            }
            return Accion.TryMatchKey(accion, StringTable.Get(16534), out indice);
        }

        /// <summary>
        /// This follows the same pattern as IsRecordAction: six keys share one table-driven result
        /// and a seventh key decides separately.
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
        /// Returns null when no stored controller matches controllerName. Callers must handle that
        /// case before using the configuration.
        /// </summary>
        public Configuracion BuildConfiguration(string controllerName)
        {
            ControllerFilter filtro = new ControllerFilter();
            filtro.ControllerName = controllerName;
            Configuracion c = null;
            // DicSinAlty maps a control key to a format string. The control's index is shifted by
            // a table constant before formatting.
            Dictionary<string, string> DicSinAlty = DictionaryFactory.Create();
            DictionaryWriter.Set(DicSinAlty, StringTable.Get(18570), StringTable.Get(14848));
            DictionaryWriter.Set(DicSinAlty, StringTable.Get(18583), StringTable.Get(16159));
            DictionaryWriter.Set(DicSinAlty, StringTable.Get(18594), StringTable.Get(16196));
            DictionaryWriter.Set(DicSinAlty, StringTable.Get(18615), StringTable.Get(16241));
            DictionaryWriter.Set(DicSinAlty, StringTable.Get(18638), StringTable.Get(14867));
            DictionaryWriter.Set(DicSinAlty, StringTable.Get(18647), StringTable.Get(14884));
            // DicAlty maps a control key to a format string that takes the control's index
            // unshifted.
            Dictionary<string, string> DicAlty = DictionaryFactory.Create();
            DictionaryWriter.Set(DicAlty, StringTable.Get(18658), StringTable.Get(16398));
            DictionaryWriter.Set(DicAlty, StringTable.Get(18677), StringTable.Get(16425));
            DictionaryWriter.Set(DicAlty, StringTable.Get(18696), StringTable.Get(16452));
            DictionaryWriter.Set(DicAlty, StringTable.Get(18709), StringTable.Get(16473));
            DictionaryWriter.Set(DicAlty, StringTable.Get(18722), StringTable.Get(16494));
            DictionaryWriter.Set(DicAlty, StringTable.Get(18733), StringTable.Get(16513));
            DictionaryWriter.Set(DicAlty, StringTable.Get(18746), StringTable.Get(16534));
            // DicAltyGeneral maps a control key to one fixed action key with no index.
            Dictionary<string, string> DicAltyGeneral = DictionaryFactory.Create();
            DictionaryWriter.Set(DicAltyGeneral, StringTable.Get(18761), StringTable.Get(16334));
            // Only the first controller whose name matches is converted. Any later duplicates are
            // ignored.
            Controladora controldelecturaconfig = ((IEnumerable<Controladora>)ControllerConfig.Current.Items).Where(filtro.MatchesController).FirstOrDefault();
            if (null != controldelecturaconfig)
            {
                c = GetConfiguration();
                ValueHolder50.Invoke(c, ControllerWrapper.Invoke(controldelecturaconfig));
                MidiControllerT1 Registro = new MidiControllerT1();
                ValueHolder982.Invoke(Registro, ControllerWrapper.Invoke(controldelecturaconfig));
                PluginIdSetter.Invoke(Registro, MidiVersionReader.Get().ToString());
                // The model is chosen from the stored controller. The serial flag is written only
                // in the else branch, so in the other branch it keeps whatever the new record
                // starts with.
                if (SingletonHolder41.Invoke(controldelecturaconfig))
                {
                    ModelSetter.Invoke(Registro, (ModelosControladoresMIDIEnum)ConstantTable.Get(6588));
                }
                else
                {
                    ModelSetter.Invoke(Registro, (ModelosControladoresMIDIEnum)ConstantTable.Get(6592));
                    SerialFlagSetter.Invoke(Registro, (ValueHolder96.Invoke(controldelecturaconfig) ? 1 : 0) == ConstantTable.Get(6596));
                }
                VersionInfo.Invoke(DeviceInputSource.Invoke(c), Registro);
                foreach (SolvoTra.ModeloV1.Control ControlconMapeo in ControlListReader.Invoke(controldelecturaconfig))
                {
                    ControlActionFilter controlaanadir = new ControlActionFilter();
                    controlaanadir.Control = ControlconMapeo;
                    ShortcutFilter filtroshortcut = new ShortcutFilter();
                    ControlMIDI controlclase = ControlMidiFactory.Create();
                    ControlIdSetter.Invoke(controlclase, DeviceNameReader.Invoke(Registro));
                    StaticHolder01.Invoke(controlclase, (TiposMensajesMIDIEnum)MessageTypeReader.Invoke(controlaanadir.Control));
                    // When the model is zero or the flag is false, the stored value is split. The
                    // quotient goes to the first field and the remainder goes to the second field.
                    // The remainder is skipped for one message type. Otherwise the whole value
                    // goes into the second field and the first field is not set.
                    if ((int)ModelReader.Invoke(Registro) == 0 || !StaticHolder12.Invoke(Registro))
                    {
                        StaticHolder66.Invoke(controlclase, new int?(ControlValueReader.Invoke(controlaanadir.Control) / ConstantTable.Get(6600)));
                        if ((int)PropertyReader.Invoke(controlclase) != ConstantTable.Get(6604))
                        {
                            SecondValueSetter.Invoke(controlclase, new int?(ControlValueReader.Invoke(controlaanadir.Control) % ConstantTable.Get(6608)));
                        }
                    }
                    else
                    {
                        SecondValueSetter.Invoke(controlclase, new int?(ControlValueReader.Invoke(controlaanadir.Control)));
                    }
                    StaticHolder51.Invoke(controlclase, new int?(SoundBank.Invoke(controlaanadir.Control)));
                    ExtraValueSetter.Invoke(controlclase, new int?(ExtraValueReader.Invoke(controlaanadir.Control)));
                    Accion miaccionshortcut = null;
                    // The assignment inside the condition also primes filtroshortcut. It runs only
                    // for shortcut controls, so for other controls the filter is never used.
                    if ((filtroshortcut.ControlShortcut = controlaanadir.Control as ControlShortcut) != null)
                    {
                        miaccionshortcut = shortcuts.Cast<AccionShortcut>().Where(filtroshortcut.MatchesShortcut).FirstOrDefault();
                    }
                    // Lookup order matters: an explicit shortcut match wins, then the three key
                    // dictionaries in turn, then a generic match over all actions. Reordering
                    // these changes which action a control is bound to.
                    if (miaccionshortcut == null)
                    {
                        if (SingletonHolder06.Invoke(DicSinAlty, ControlKeyReader.Invoke(controlaanadir.Control)))
                        {
                            Dictionary<string, Accion> acciones = actions;
                            string prefijo = DictionaryReader.Invoke(DicSinAlty, ControlKeyReader.Invoke(controlaanadir.Control));
                            // If SingletonHolder098 returns null, sufijo is null, and the
                            // formatted key carries no index.
                            int? sufijo = SingletonHolder098.Invoke(controlaanadir.Control) + ConstantTable.Get(6612);
                            miaccionshortcut = Krypton.Invoke(acciones, StringFormatter.Format(prefijo, (object)sufijo));
                        }
                        else if (SingletonHolder06.Invoke(DicAlty, ControlKeyReader.Invoke(controlaanadir.Control)))
                        {
                            miaccionshortcut = Krypton.Invoke(actions, StringFormatter.Format(DictionaryReader.Invoke(DicAlty, ControlKeyReader.Invoke(controlaanadir.Control)), (object)SingletonHolder098.Invoke(controlaanadir.Control)));
                        }
                        else if (SingletonHolder06.Invoke(DicAltyGeneral, ControlKeyReader.Invoke(controlaanadir.Control)))
                        {
                            miaccionshortcut = Krypton.Invoke(actions, DictionaryReader.Invoke(DicAltyGeneral, ControlKeyReader.Invoke(controlaanadir.Control)));
                        }
                    }
                    if (miaccionshortcut == null)
                    {
                        miaccionshortcut = ActionValuesReader.Invoke(actions).Cast<Accion>().Where(controlaanadir.MatchesAction).FirstOrDefault();
                    }
                    // A control with no matching action is left out of the configuration rather
                    // than mapped to nothing.
                    if (miaccionshortcut != null)
                    {
                        Mapeado newmapeo = MappingFactory.Create(miaccionshortcut, controlclase);
                        SingletonHolder31.Invoke(ValueHolder146.Invoke(Registro), newmapeo);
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
        public static bool EnableInactiveControls()
        {
            bool ok = ConstantTable.Get(6616) != 0;
            // Input ports are processed before output ports. The IsOpen check keeps an already open
            // port from being opened again.
            foreach (MidiDeviceEntry entradait in MidiDeviceEntry.InputDevices)
            {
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
            foreach (MidiDeviceEntry entradait in MidiDeviceEntry.OutputDevices)
            {
                MidiOutputPort manejador = entradait.Device as MidiOutputPort;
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
        /// This mirrors EnableInactiveControls: every entry is attempted, failures only change ok,
        /// and only open ports are closed.
        /// </summary>
        public static bool DisableActiveControls()
        {
            bool ok = ConstantTable.Get(6628) != 0;
            foreach (MidiDeviceEntry entradait in MidiDeviceEntry.InputDevices)
            {
                MidiInputPort dispositivo = entradait.Device as MidiInputPort;
                if (dispositivo != null)
                {
                    try
                    {
                        if (dispositivo.IsOpen)
                            dispositivo.Close();
                    }
                    catch (Exception)
                    {
                        ok = ConstantTable.Get(6632) != 0;
                    }
                }
            }
            foreach (MidiDeviceEntry entradait in MidiDeviceEntry.OutputDevices)
            {
                MidiOutputPort manejador = entradait.Device as MidiOutputPort;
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

        private sealed class AssemblyResolveHelper
        {
            public System.ResolveEventArgs Args;

            public AssemblyResolveHelper()
            {
            }

            /// <summary>
            /// Args must be assigned before this method is used as a predicate. The method compares
            /// the assembly's mapped name with the requested name.
            /// </summary>
            internal bool MatchesAssembly(Assembly DominosLibreriasit)
            {
                return StringCompare.Equal(Mapper.Invoke(DominosLibreriasit), ResolveNameReader.Invoke(Args));
            }
        }

        private sealed partial class ControllerFilter
        {
            /// <summary>
            /// This field is set before the filter is passed to Where, and MatchesController reads
            /// it for each candidate.
            /// </summary>
            public string ControllerName;

            public ControllerFilter()
            {
            }
        }
    }

    #pragma warning restore 1591
}
