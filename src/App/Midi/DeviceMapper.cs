/*
 * Tracks an assignment state for each of a fixed set of content hosts against the current input
 * device, and tells a mapped control whether mappings exist. PrepareMappings snapshots the states
 * under the device's name, and RebuildMappings later restores them. Without a snapshot,
 * RebuildMappings derives each state from the device's saved mappings by matching action names.
 * Any host change event and each rebuild recompute the status through NotifyStatusChanged, while
 * setting the configuration resets every host to Idle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Core.Modelo;

namespace App.Midi
{
    internal class DeviceMapper
    {
        private Configuracion configuration;
        private DispositivoEntrada inputDevice;

        /// <summary>
        /// Copied from the constructor argument and never changed afterwards, so each snapshot
        /// built from it holds a key for every host.
        /// </summary>
        private List<ContentHost> items;

        private MappedControl mappedControl;
        /// <summary>
        /// Host-state snapshots keyed by input device name, filled by PrepareMappings and read by
        /// RebuildMappings.
        /// </summary>
        private Dictionary<string, Dictionary<ContentHost, AssignmentState>> savedStates = new Dictionary<string,Dictionary<ContentHost, AssignmentState>>();
        public DeviceMapper(List<ContentHost> hosts, MappedControl control)
        {
            items = new List<ContentHost>();
            items.AddRange(hosts);
            mappedControl = control;
            // Each host's Change event recomputes the status, so an edit to any host refreshes the
            // mapped control.
            foreach (var item in items)
            {
                item.Change += OnItemChanged;
            }
            
        }

        private void OnItemChanged(object sender, EventArgs e)
        {
            NotifyStatusChanged();
        }

        public Configuracion Configuration
        {
            get { return configuration; }
            // Assigning a configuration, even the same one, resets every host to Idle.
            set { configuration = value;RefreshItems(); }
        }
        public DispositivoEntrada InputDevice
        {
            get { return inputDevice; }
            set { inputDevice = value; }
        }


        public void RefreshItems()
        {
            foreach (var item in items)
            {
                item.State = AssignmentState.Idle;
            }
        }
        /// <summary>
        /// Walks the hosts in order and stops at the first match. A continuous button whose control
        /// equals the endpoint becomes Pending, and a directional joystick owning the endpoint as
        /// either axis becomes Assigned. Other button types never match, and false means no host
        /// changed.
        /// </summary>
        public bool TryMapEndpoint(ControlBase endpoint)
        {
            foreach (var item in items)
            {
                switch (item.ButtonType)
                {
                    case TipoBoton.Continuo:
                        if (endpoint == item.Control)
                        {
                            item.State = AssignmentState.Pending;
                            return true;
                        }
                        break;
                    case TipoBoton.DirectionalJoystick:
                        if (endpoint==item.Joystick.Axes.Horizontal || endpoint==item.Joystick.Axes.Vertical)
                        {
                            item.State = AssignmentState.Assigned;
                            return true;
                        }

                        break;
                }
            }
            return false;
        }

        public void RebuildMappings()
        {
            if (configuration != null)
            {
                if (inputDevice != null)
                {
                    // A saved snapshot takes precedence over the device's own mapping list, so
                    // states saved by PrepareMappings come back unchanged.
                    if (savedStates.ContainsKey(inputDevice.Nombre))
                    {

                        foreach (var item in items)
                        {
                            // Indexing throws if a host is absent from the snapshot; the fixed
                            // host list keeps every host present.
                            item.State = savedStates[inputDevice.Nombre][item];
                        }
                    }
                    else
                    {
                        foreach (var item in items)
                        {
                            // Matches by action display name and takes the first hit; a match with
                            // no control still leaves the host Pending.
                            var mapped = inputDevice.Mapeados
                                .Where(m => m.Accion.NombreGUI_CBBox_Actual == item.Control.Mapping.Accion.NombreGUI_CBBox_Actual)
                                .FirstOrDefault();
                            item.State = mapped != null && mapped.Control != null 
                                ? AssignmentState.Assigned 
                                : AssignmentState.Pending;
                        }
                    }

                    NotifyStatusChanged();
                }
            }
        }

        /// <summary>
        /// Requires a current input device, since its name is dereferenced. Reuses and clears any
        /// existing snapshot for that name, and Add throws if the host list holds the same host
        /// twice.
        /// </summary>
        public void PrepareMappings()
        {
            if (!savedStates.ContainsKey(inputDevice.Nombre)) savedStates.Add(inputDevice.Nombre, new Dictionary<ContentHost, AssignmentState>());
            savedStates[inputDevice.Nombre].Clear();
            foreach (var item in items)
            {
                savedStates[inputDevice.Nombre].Add(item, item.State);
            }
        }

        public void NotifyStatusChanged()
        {
            if (mappedControl != null)
            {
                if (configuration != null)
                {
                    // Any joystick-type host sets the flag at once, without scanning other
                    // devices.
                    bool hasMappings = false;
                    foreach (var item in items)
                    {
                        if (item.ButtonType == TipoBoton.Joystick)
                        {
                            hasMappings = true;
                            break;
                        }
                    }
                    if (!hasMappings)
                    {
                        foreach (var device in configuration.DispositivosEntrada)
                        {
                            // Skips the current device, and with none selected every device with a
                            // non-null name is scanned. Example: with devices A and B and B
                            // current, only A's mappings can set the flag.
                            if (device.Nombre != (inputDevice == null ? null : inputDevice.Nombre))
                            {
                                foreach (var item in items)
                                {
                                    var mapped = device.Mapeados
                                        .Where(m => m.Accion.NombreGUI_CBBox_Actual == item.Control.Mapping.Accion.NombreGUI_CBBox_Actual)
                                        .FirstOrDefault();
                                    if ((mapped == null ? null : mapped.Control) != null)
                                    {
                                        hasMappings = true;
                                        // This break leaves only the host loop; the check below
                                        // ends the device loop.
                                        break;
                                    }
                                }
                            }
                            if (hasMappings)
                            {
                                break;
                            }
                        }
                    }
                    mappedControl.Status = BoolConversions.ToInt(hasMappings);
                }
            }
        }
    }
}
