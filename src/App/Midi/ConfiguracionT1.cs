/*
 * Validates input-device mappings for one kind of configuration, on top of the base Configuracion
 * checks. A static constructor fills a lookup of reserved keyboard combinations, each paired with
 * a text. ValidateAction runs extra checks on keyboard controls: one for controls with neither
 * Control nor Alt set, and one against that lookup. It then fills the title, message and result
 * kind it hands back. CheckMappings runs the base checks and then scans every input device once or
 * twice: first it counts mappings matched through the nested ActionMatch helper, and if the
 * resulting flag is set it looks for any mapping accepted by the nested MappingFilters.
 * Thresholds, flags and texts come from ConstantTable and StringTable rather than literals.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Windows.Input;
using Core.Modelo;

namespace App.Midi
{
    /// <summary>
    /// The XmlType attribute gives this type a fixed XML type name for XmlSerializer, so the
    /// serialized name does not follow the CLR type name.
    /// </summary>
    [System.Xml.Serialization.XmlType("ConfiguracionT1")]
    public class ConfiguracionT1 : Configuracion
    {
        public static string DefaultToggleKey;
        public static string DefaultNextKey;
        public static string DefaultPreviousKey;
        /// <summary>
        /// Maps a keyboard combination to the text shown when it is refused. It is filled once by
        /// the static constructor and read by ValidateAction. Each key is a separate instance, so
        /// lookups depend on how ControlTeclado defines equality and hashing.
        /// </summary>
        private static Dictionary<ControlTeclado, string> ReservedKeys;

        /// <summary>
        /// Runs once, before the type is first used. Each block builds a ControlTeclado from table
        /// values and adds it with its text. Dictionary.Add throws on a key equal to one already
        /// present, and an exception here fails type initialization, so every later use of
        /// ConfiguracionT1 would throw as well. A new entry must not compare equal to an existing
        /// one.
        /// </summary>
        static ConfiguracionT1()
        {
            var keys = new Dictionary<ControlTeclado, string>();

            // Each entry needs its own instance, because adding the same object twice would make
            // Add throw.
            ControlTeclado control = new ControlTeclado();
            control.Shift = ConstantTable.Get(9284) != 0;
            control.Tecla = (Key)ConstantTable.Get(9288);
            keys.Add(control, StringTable.Get(37118));

            control = new ControlTeclado();
            control.Shift = ConstantTable.Get(9292) != 0;
            control.Tecla = (Key)ConstantTable.Get(9296);
            keys.Add(control, StringTable.Get(37153));

            control = new ControlTeclado();
            control.Shift = ConstantTable.Get(9300) != 0;
            control.Tecla = (Key)ConstantTable.Get(9304);
            keys.Add(control, StringTable.Get(37190));

            control = new ControlTeclado();
            control.Shift = ConstantTable.Get(9308) != 0;
            control.Tecla = (Key)ConstantTable.Get(9312);
            keys.Add(control, StringTable.Get(37229));

            control = new ControlTeclado();
            control.Shift = ConstantTable.Get(9316) != 0;
            control.Tecla = (Key)ConstantTable.Get(9320);
            keys.Add(control, StringTable.Get(37278));

            control = new ControlTeclado();
            control.Shift = ConstantTable.Get(9324) != 0;
            control.Tecla = (Key)ConstantTable.Get(9328);
            keys.Add(control, StringTable.Get(37305));

            // From here on, entries set Control, and some also set Alt, instead of Shift. Flags
            // left unset keep whatever defaults ControlTeclado gives them.
            control = new ControlTeclado();
            control.Control = ConstantTable.Get(9332) != 0;
            control.Tecla = (Key)ConstantTable.Get(9336);
            keys.Add(control, StringTable.Get(37332));

            control = new ControlTeclado();
            control.Control = ConstantTable.Get(9340) != 0;
            control.Tecla = (Key)ConstantTable.Get(9344);
            keys.Add(control, StringTable.Get(37359));

            control = new ControlTeclado();
            control.Control = ConstantTable.Get(9348) != 0;
            control.Tecla = (Key)ConstantTable.Get(9352);
            keys.Add(control, StringTable.Get(37398));

            control = new ControlTeclado();
            control.Control = ConstantTable.Get(9356) != 0;
            control.Tecla = (Key)ConstantTable.Get(9360);
            keys.Add(control, StringTable.Get(37459));

            control = new ControlTeclado();
            control.Control = ConstantTable.Get(9364) != 0;
            control.Tecla = (Key)ConstantTable.Get(9368);
            keys.Add(control, StringTable.Get(37488));

            control = new ControlTeclado();
            control.Control = ConstantTable.Get(9372) != 0;
            control.Alt = ConstantTable.Get(9376) != 0;
            control.Tecla = (Key)ConstantTable.Get(9380);
            keys.Add(control, StringTable.Get(37515));

            control = new ControlTeclado();
            control.Control = ConstantTable.Get(9384) != 0;
            control.Alt = ConstantTable.Get(9388) != 0;
            control.Tecla = (Key)ConstantTable.Get(9392);
            keys.Add(control, StringTable.Get(37562));

            control = new ControlTeclado();
            control.Control = ConstantTable.Get(9396) != 0;
            control.Tecla = (Key)ConstantTable.Get(9400);
            keys.Add(control, StringTable.Get(37613));

            control = new ControlTeclado();
            control.Control = ConstantTable.Get(9404) != 0;
            control.Tecla = (Key)ConstantTable.Get(9408);
            keys.Add(control, StringTable.Get(37658));

            control = new ControlTeclado();
            control.Control = ConstantTable.Get(9412) != 0;
            control.Tecla = (Key)ConstantTable.Get(9416);
            keys.Add(control, StringTable.Get(37679));

            control = new ControlTeclado();
            control.Control = ConstantTable.Get(9420) != 0;
            control.Alt = ConstantTable.Get(9424) != 0;
            control.Tecla = (Key)ConstantTable.Get(9428);
            keys.Add(control, StringTable.Get(37708));

            control = new ControlTeclado();
            control.Control = ConstantTable.Get(9432) != 0;
            control.Tecla = (Key)ConstantTable.Get(9436);
            keys.Add(control, StringTable.Get(37745));

            control = new ControlTeclado();
            control.Control = ConstantTable.Get(9440) != 0;
            control.Tecla = (Key)ConstantTable.Get(9444);
            keys.Add(control, StringTable.Get(37780));

            control = new ControlTeclado();
            control.Control = ConstantTable.Get(9448) != 0;
            control.Tecla = (Key)ConstantTable.Get(9452);
            keys.Add(control, StringTable.Get(37815));

            control = new ControlTeclado();
            control.Control = ConstantTable.Get(9456) != 0;
            control.Tecla = (Key)ConstantTable.Get(9460);
            keys.Add(control, StringTable.Get(37850));

            control = new ControlTeclado();
            control.Control = ConstantTable.Get(9464) != 0;
            control.Tecla = (Key)ConstantTable.Get(9468);
            keys.Add(control, StringTable.Get(37885));

            control = new ControlTeclado();
            control.Control = ConstantTable.Get(9472) != 0;
            control.Tecla = (Key)ConstantTable.Get(9476);
            keys.Add(control, StringTable.Get(37920));

            control = new ControlTeclado();
            control.Control = ConstantTable.Get(9480) != 0;
            control.Tecla = (Key)ConstantTable.Get(9484);
            keys.Add(control, StringTable.Get(37955));

            control = new ControlTeclado();
            control.Control = ConstantTable.Get(9488) != 0;
            control.Alt = ConstantTable.Get(9492) != 0;
            control.Tecla = (Key)ConstantTable.Get(9496);
            keys.Add(control, StringTable.Get(37990));

            control = new ControlTeclado();
            control.Control = ConstantTable.Get(9500) != 0;
            control.Alt = ConstantTable.Get(9504) != 0;
            control.Tecla = (Key)ConstantTable.Get(9508);
            keys.Add(control, StringTable.Get(38033));

            control = new ControlTeclado();
            control.Control = ConstantTable.Get(9512) != 0;
            control.Alt = ConstantTable.Get(9516) != 0;
            control.Tecla = (Key)ConstantTable.Get(9520);
            keys.Add(control, StringTable.Get(38072));

            control = new ControlTeclado();
            control.Control = ConstantTable.Get(9524) != 0;
            control.Alt = ConstantTable.Get(9528) != 0;
            control.Tecla = (Key)ConstantTable.Get(9532);
            keys.Add(control, StringTable.Get(38107));

            control = new ControlTeclado();
            control.Control = ConstantTable.Get(9536) != 0;
            control.Tecla = (Key)ConstantTable.Get(9540);
            keys.Add(control, StringTable.Get(38142));

            control = new ControlTeclado();
            control.Control = ConstantTable.Get(9544) != 0;
            control.Tecla = (Key)ConstantTable.Get(9548);
            keys.Add(control, StringTable.Get(38163));

            control = new ControlTeclado();
            control.Control = ConstantTable.Get(9552) != 0;
            control.Tecla = (Key)ConstantTable.Get(9556);
            keys.Add(control, StringTable.Get(38188));

            control = new ControlTeclado();
            control.Control = ConstantTable.Get(9560) != 0;
            control.Alt = ConstantTable.Get(9564) != 0;
            control.Tecla = (Key)ConstantTable.Get(9568);
            keys.Add(control, StringTable.Get(38215));

            control = new ControlTeclado();
            control.Control = ConstantTable.Get(9572) != 0;
            control.Tecla = (Key)ConstantTable.Get(9576);
            keys.Add(control, StringTable.Get(38254));

            control = new ControlTeclado();
            control.Control = ConstantTable.Get(9580) != 0;
            control.Tecla = (Key)ConstantTable.Get(9584);
            keys.Add(control, StringTable.Get(38277));

            control = new ControlTeclado();
            control.Control = ConstantTable.Get(9588) != 0;
            control.Tecla = (Key)ConstantTable.Get(9592);
            keys.Add(control, StringTable.Get(38332));

            control = new ControlTeclado();
            control.Control = ConstantTable.Get(9596) != 0;
            control.Tecla = (Key)ConstantTable.Get(9600);
            keys.Add(control, StringTable.Get(38355));

            control = new ControlTeclado();
            control.Control = ConstantTable.Get(9604) != 0;
            control.Tecla = (Key)ConstantTable.Get(9608);
            keys.Add(control, StringTable.Get(38374));

            control = new ControlTeclado();
            control.Control = ConstantTable.Get(9612) != 0;
            control.Alt = ConstantTable.Get(9616) != 0;
            control.Tecla = (Key)ConstantTable.Get(9620);
            keys.Add(control, StringTable.Get(38393));

            control = new ControlTeclado();
            control.Control = ConstantTable.Get(9624) != 0;
            control.Alt = ConstantTable.Get(9628) != 0;
            control.Tecla = (Key)ConstantTable.Get(9632);
            keys.Add(control, StringTable.Get(38452));

            control = new ControlTeclado();
            control.Control = ConstantTable.Get(9636) != 0;
            control.Tecla = (Key)ConstantTable.Get(9640);
            keys.Add(control, StringTable.Get(38497));

            control = new ControlTeclado();
            control.Control = ConstantTable.Get(9644) != 0;
            control.Tecla = (Key)ConstantTable.Get(9648);
            keys.Add(control, StringTable.Get(38542));

            control = new ControlTeclado();
            control.Control = ConstantTable.Get(9652) != 0;
            control.Tecla = (Key)ConstantTable.Get(9656);
            keys.Add(control, StringTable.Get(38579));

            control = new ControlTeclado();
            control.Control = ConstantTable.Get(9660) != 0;
            control.Tecla = (Key)ConstantTable.Get(9664);
            keys.Add(control, StringTable.Get(38598));

            // The static field is assigned only after all entries have been added.
            ReservedKeys = keys;
        }

        public ConfiguracionT1()
        {
        }

        public void Reset()
        {
        }

        /// <summary>
        /// Adds this configuration's checks to the base ones. details only reaches the base call,
        /// and this override adds at most one entry to errors and none to warnings.
        /// </summary>
        public override void CheckMappings(
            Dictionary<string, List<string>> details, List<string> errors,
            List<string> warnings)
        {
            // The base checks run first, so their errors come before the one added below.
            base.CheckMappings(details, errors, warnings);
            // The flag starts from a table value and is overwritten by a second table value only
            // when some device passes the count test below.
            var needsKeyMapping = (byte)ConstantTable.Get(9240) != 0;
            // The enumerator is driven by hand inside try/finally, which behaves as a foreach: it
            // is disposed even if a predicate throws.
            var devices = this.DispositivosEntrada.GetEnumerator();
            try
            {
                while (devices.MoveNext())
                {
                    var device = devices.Current;
                    // A new matcher is made for each device. Its Index field is overwritten by
                    // every TryMatchKey call, so after the scan it holds the value from the
                    // device's last mapping.
                    var match = new ActionMatch();
                    // ToList forces every mapping through the predicate before counting. A device
                    // qualifies only when strictly more mappings match than the table threshold:
                    // if the threshold were 1, two matches would qualify and one would not.
                    if (device.Mapeados.Where(match.MatchesAction).ToList().Count >
                        ConstantTable.Get(9244))

                    {
                        needsKeyMapping = (byte)ConstantTable.Get(9248) != 0;
                        // One qualifying device is enough, so the remaining devices are not
                        // examined.
                        break;
                    }
                }
            }
            finally
            {
                devices.Dispose();
            }
            if (needsKeyMapping)
            {
                // found starts from a table value and is replaced only when a device has a mapping
                // the filter accepts. If it ends false, exactly one error is added.
                var found = (byte)ConstantTable.Get(9252) != 0;
                devices = this.DispositivosEntrada.GetEnumerator();
                try
                {
                    while (devices.MoveNext())
                    {
                        // The delegate to MappingFilters.Instance.IsKeyAllowed is created on first
                        // use and stored in CachedPredicate, so later passes reuse it.
                        // FirstOrDefault stops at the first accepted mapping and yields null when
                        // there is none, so this test means "some mapping is accepted".
                        if (
                            devices.Current.Mapeados.Where(
                                    MappingFilters.CachedPredicate ??
                                    (MappingFilters.CachedPredicate = MappingFilters.Instance.IsKeyAllowed)).FirstOrDefault() !=
                            null)
                        {
                            found = (byte)ConstantTable.Get(9256) != 0;
                            break;
                        }
                    }
                }
                finally
                {
                    devices.Dispose();
                }
                if (!found)
                {
                    errors.Add(StringTable.Get(19297));
                }
            }
        }

        /// <summary>
        /// Runs the base validation and then refines its outcome. When the base rejects the action,
        /// only the message may change, and kind stays as the base set it. When the base accepts it
        /// and the control is a ControlTeclado, two checks may overwrite valid, title and message.
        /// kind is replaced only if the result ends invalid.
        /// </summary>
        public override bool ValidateAction(Accion action, Control control,
            out string title, out string message,
            out Core.TipoResultadosProceso kind)
        {
            var valid = base.ValidateAction(
                action, control, out title,
                out message, out kind);
            if (!valid)
            {
                // The message is rewritten only for a shortcut action whose base failure title
                // equals TagEnvioInactivo. The shortcut's current display name is inserted into
                // the label format, and the title is kept.
                if ((title == TagEnvioInactivo) &&
                    action is AccionShortcut)
                {
                    var shortcut = (AccionShortcut) action;
                    message = string.Format(SettingsStore.Current.Labels[ConstantTable.Get(9260)], shortcut.NombreGUI_CBBox_Actual.ToString());
                }
            }
            if (valid)
            {
                // Controls that are not ControlTeclado keep the base result unchanged.
                var keyControl = control as ControlTeclado;
                if (keyControl != null)
                {
                    // This check applies only when neither Control nor Alt is set, so Shift alone
                    // or no modifier reaches it. It sets the result, message and title from the
                    // tables.
                    if (!keyControl.Control)
                    {
                        if (!keyControl.Alt)
                        {
                            valid = ConstantTable.Get(9264) != 0;
                            message = SettingsStore.Current.Labels[ConstantTable.Get(9268)];
                            title = StringTable.Get(37058);
                        }
                    }
                    // The reserved lookup runs only if the modifier check left the action valid,
                    // so one failure message never replaces another.
                    if (valid)
                    {
                        if (ReservedKeys.ContainsKey(keyControl))
                        {
                            valid = ConstantTable.Get(9272) != 0;
                            // The text stored for the matching combination fills the label's
                            // placeholder.
                            message = string.Format(SettingsStore.Current.Labels[ConstantTable.Get(9276)], ReservedKeys[keyControl]);
                            title = StringTable.Get(37081);
                        }
                    }
                    if (!valid)
                    {
                        kind = (Core.TipoResultadosProceso)ConstantTable.Get(9280);
                    }
                }
            }
            return valid;
        }

        /// <summary>
        /// Wraps Accion.TryMatchKey as a predicate for Where and keeps its out value in a field
        /// that outlives each call.
        /// </summary>
        private sealed class ActionMatch
        {
            public int Index;

            /// <summary>
            /// Returns TryMatchKey's result for the mapping's action against a fixed table string.
            /// Index receives the out value on each call, replacing the previous one.
            /// </summary>
            internal bool MatchesAction(Mapeado mapping)
            {
                return Accion.TryMatchKey(
                    mapping.Accion,
                    StringTable.Get(
                        16159), out
                        Index);
            }
        }

        /// <summary>
        /// Holds the filter whose method backs the cached delegate in CheckMappings. One shared
        /// Instance is enough because IsKeyAllowed reads no fields of it.
        /// </summary>
        [Serializable]
        internal sealed class MappingFilters
        {
            public static readonly MappingFilters Instance = new ConfiguracionT1.MappingFilters();
            /// <summary>
            /// Filled lazily by CheckMappings on first use and null until then.
            /// </summary>
            public static Func<Mapeado, bool> CachedPredicate;

            /// <summary>
            /// Accepts a mapping when its action's current display name equals a fixed table
            /// string. The comparison uses ==, so the result depends on the operator defined for
            /// that property's type.
            /// </summary>
            internal bool IsKeyAllowed(Mapeado mapping)
            {
                return
                    mapping.Accion.NombreGUI_CBBox_Actual == StringTable.Get(
                                16334);
            }
        }
    }
}
