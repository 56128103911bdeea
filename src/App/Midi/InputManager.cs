/*
 * Combines every configured input device behind one InputDevice. The constructor builds one driver
 * per configuration entry, Initialize subscribes to each driver and starts it, and every reported
 * value is raised again as this manager's own ControlChanged. With hot plug enabled, values for
 * controls mapped to MEV actions are held by control description, and a timer forwards only those
 * whose value changed since the last send. Stop unsubscribes, stops the drivers and disposes the
 * timer.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Core.Modelo;
using System.Threading;

namespace App.Midi
{
    /// <summary>
    /// Gestor que se encarga de instanciar y mantener todos los drivers de entrada
    /// </summary>
    public class InputManager : InputDevice
    {
        private static int _tag;
        
        //Drivers
        private List<InputDevice> _drivers;
        private Dictionary<string, InputDevice> _dic_drivers;

        //Hot plug
        private bool _hotplug_enabled;
        /// <summary>
        /// Holds the Describe() strings of the controls whose values are deferred; it stays empty
        /// when hot plug is off, so no incoming control can match then.
        /// </summary>
        private List<string> _hotplug_lista;
        // Written on the drivers' threads and read on the timer's, so it is a concurrent dictionary.
        private ConcurrentDictionary<string, PendingControlValue> _hotplug_dic_actual;
        /// <summary>
        /// Last value forwarded for each control description, used only by the timer callback to
        /// avoid resending an unchanged value.
        /// </summary>
        private Dictionary<string, PendingControlValue> _hotplug_dic_anterior;
        private Timer _hotplug_timer;

        //Construye los drivers a partir de la configuración recibida
        public InputManager(Configuracion config, bool hot_plug_enabled = false)
        {
            //Drivers
            _drivers = new List<InputDevice>();

            //Hot plug
            _hotplug_enabled = hot_plug_enabled;
            _hotplug_lista = new List<string>();

            //Controles que se envían de forma diferida
            if (_hotplug_enabled)
            {
                // Entries are keyed with Describe(), the same string used to look up incoming
                // controls, so a mapping and a received control match only when their descriptions
                // are equal.
                foreach (var d in config.DispositivosEntrada)
                {
                    foreach (var mapeado in d.Mapeados)
                    {
                        // Only mappings whose action kind is MEV are batched; the list is built only
                        // when hot plug is enabled.
                        if (mapeado.Accion.Tipo == TipoAccion.MEV)
                            _hotplug_lista.Add(mapeado.Control.Describe());
                    }
                }
            }

            foreach (var d in config.DispositivosEntrada)
            {
                if (d is Teclado)
                    _drivers.Add(KeyboardHook.Create());
                else if (d is ServidorOSC)
                {
                    var driver = new OscDispatcher(d as ServidorOSC);
                    _drivers.Add(driver);
                }
                else if (d is ControladorMIDI)
                {
                    MidiParameterControl driver;
                    // The first matching case wins: Mackie Control, then Mackie C4, then Launchpad
                    // MK2 (compared as integer enum values), then the iRig flag; any other MIDI
                    // controller gets the generic driver.
                    if ((d as ControladorMIDI).TipoControladorMIDI == TiposControladorasMIDIEnum.MackieControl)
                        driver = new MackieControlDriver(d as ControladorMIDI);
                    else if ((int)(d as ControladorMIDI).TipoControladorMIDI == (int)MackieC4Driver.TipoControlador.MACKIE_C4)
                        driver = new MackieC4Driver(d as ControladorMIDI);
                    else if ((int)(d as ControladorMIDI).TipoControladorMIDI == (int)LaunchpadMK2Driver.TipoControlador.Launchpad_MK2)
                        driver = new LaunchpadMK2Driver(d as ControladorMIDI);
                    else if ((d as ControladorMIDI).esControladorIRig)
                        driver = new MIDIiRig_MK2(d as ControladorMIDI);
                    else
                        driver = new MidiParameterControl(d as ControladorMIDI);

                    _drivers.Add(driver);
                } 
            }

            //Diccionario de los drivers por nombre
            _dic_drivers = new Dictionary<string, InputDevice>();
            foreach (var d in _drivers)
            {
                // Drivers without a label are left out of the lookup, and when two drivers share a
                // label the later one replaces the earlier.
                if (!string.IsNullOrEmpty(d.Label))
                    _dic_drivers[d.Label] = d;
            }
        }

        //Obtiene diccionario de los drivers
        public Dictionary<string, InputDevice> DevicesByKey
        {
            get
            {
                return _dic_drivers;
            }
        }

        public List<InputDevice> Devices { get { return _drivers; } }

        public override bool Initialize()
        {
            bool estado = true;
            isActive = true;

            //Hot plug
            if (_hotplug_enabled)
            {
                _hotplug_dic_actual = new ConcurrentDictionary<string, PendingControlValue>();
                _hotplug_dic_anterior = new Dictionary<string, PendingControlValue>();
                // First tick after 5 seconds, then one every 20 seconds, so once running a
                // deferred value waits at most one 20-second period before it is forwarded.
                _hotplug_timer = new Timer(_hot_plug, null, 5000, 20000);
            }

            if (_drivers != null)
            {
                foreach(var d in _drivers)
                {
                    try
                    {
                        d.ControlChanged += a_entradaDatosRecibido;

                        // The non-short-circuit & still calls Initialize on every driver after one
                        // has failed; the result is true only if every driver returns true and
                        // none throws.
                        estado =  d.Initialize() & estado;
                    }
                    catch (Exception)
                    {
                        // A throwing driver makes the overall result false, but the loop goes on
                        // with the remaining drivers.
                        estado = false;
                    }
                }

            }

            return estado;
        }

        //Se encarga de procesar evento de cada dispositivo y enviar a la app 
        private void a_entradaDatosRecibido(object sender, ControlChangedEventArgs driver_hardware_event_args)
        {
            if (_hotplug_enabled)
            {
                // A deferred value overwrites any earlier pending value for the same description,
                // so only the latest survives until the next tick; for example, 10, 40 and 90
                // arriving between ticks send only 90.
                if (_hotplug_lista.Contains(driver_hardware_event_args.Control.Describe()))
                {
                    PendingControlValue t = new PendingControlValue();
                    t.Device = (InputDevice)sender;
                    t.Control = driver_hardware_event_args.Control;
                    t.Value = driver_hardware_event_args.Valor;

                    _hotplug_dic_actual[driver_hardware_event_args.Control.Describe()] = t;
                    return;
                }
            }

            RaiseControlChanged(sender, driver_hardware_event_args);
        }

        public override void Stop()
        {
            isActive = false;

            if (_drivers != null)
            {
                foreach (InputDevice d in _drivers)
                {
                    // Unsubscribing first keeps reports a driver makes while stopping from
                    // reaching the manager's subscribers.
                    d.ControlChanged -= a_entradaDatosRecibido;
                    d.Stop();
                }
            }

            if (_hotplug_timer != null)
            {
                // The null check covers a manager created without hot plug or stopped twice.
                _hotplug_timer.Dispose();
                _hotplug_timer = null;
            }
        }

        //Hot Plug: envía los valores pendientes que hayan cambiado
        private void _hot_plug(object o)
        {
            try
            {
                if (isActive)
                {
                    foreach (var id in _hotplug_lista)
                    {
                        PendingControlValue actual;
                        PendingControlValue anterior;

                        // Pending values are never removed, so each tick re-checks every control
                        // seen so far; a value is sent again only when it differs from the last
                        // forwarded one, so 64 then 64 sends once and 64 then 70 sends twice.
                        if (_hotplug_dic_actual.TryGetValue(id, out actual))
                        {
                            if (!_hotplug_dic_anterior.TryGetValue(id, out anterior) || actual.Value != anterior.Value)
                            {
                                _hotplug_dic_anterior[id] = actual;
                                RaiseControlChanged(actual.Device, new ControlChangedEventArgs(actual.Control, actual.Value, null));
                            }
                        }
                    }
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// One held value: the driver that reported it, the control, and the latest integer value.
        /// </summary>
        private class PendingControlValue 
        {
            public InputDevice Device;
            public Core.Modelo.Control Control;
            public int Value;
        }
    }
}
