/*
 * Keeps an in-memory list of configurations and stores it as XML at one file path, using the root
 * type and extra types given at construction for both reading and writing. Load replaces the list
 * from the file. It points each mapping's action at the matching shared action in the app
 * settings, and it forces non-editable MIDI controller features from the controller's profile.
 * Save sorts the list by name and unhooks the mappings of each configuration's first OSC server so
 * they are not written. It then serializes and hooks them back on, so the list that Configurations
 * hands out is the same one Save writes.
 */
using Core.Modelo;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Xml.Serialization;
using Xceed.Wpf.Toolkit.PropertyGrid;

namespace App.Midi
{
    public class ConfigurationStore
    {
        private string filePath;
        private Type rootType;
        /// <summary>
        /// Additional types the XmlSerializer must know to read and write derived objects found
        /// under the root type.
        /// </summary>
        private Type[] extraTypes;
        private List<Core.Modelo.Configuracion> configurations = new List<Core.Modelo.Configuracion>();

        public ConfigurationStore(string filePath, Type rootType, Type[] extraTypes)
        {
            this.filePath = filePath;
            this.rootType = rootType;
            this.extraTypes = extraTypes;
        }

        /// <summary>
        /// Returns the live list, not a copy: changes made through it are what Save writes. Load
        /// assigns a new list, so a reference taken before Load goes stale.
        /// </summary>
        public List<Core.Modelo.Configuracion> Configurations
        {
            get { return configurations; }
        }

        public bool HasConfigurations
        {
            // When the list is null, the answer comes from a fixed table flag; otherwise the count
            // is compared with a table value.
            get { return !(configurations != null) ? ConstantTable.Get(20188) != 0 : configurations.Count == ConstantTable.Get(20184); }
        }

        public void AddConfiguration(Core.Modelo.Configuracion configuration)
        {
            // No duplicate check; Save needs each configuration object to appear only once in the
            // list.
            configurations.Add(configuration);
        }

        public void Load()
        {
            // Clearing first means a failed read never keeps the previous list. The finally block
            // below turns null into an empty list while any exception still propagates.
            configurations = (List<Core.Modelo.Configuracion>)null;
            try
            {
                if (File.Exists(filePath))
                {
                    XmlSerializer serializer = new XmlSerializer(rootType, extraTypes);
                    StreamReader reader = new StreamReader(filePath);
                    try
                    {
                        // The root object is cast to Configuraciones, so rootType must deserialize
                        // to that type.
                        Configuraciones stored = (Configuraciones)serializer.Deserialize((TextReader)reader);
                        configurations = stored.Items;
                        List<Core.Modelo.Configuracion>.Enumerator configurationEnumerator = configurations.GetEnumerator();
                        try
                        {
                            while (configurationEnumerator.MoveNext())
                            {
                                List<Core.Modelo.DispositivoEntrada>.Enumerator deviceEnumerator = configurationEnumerator.Current.DispositivosEntrada.GetEnumerator();
                                try
                                {
                                    while (deviceEnumerator.MoveNext())
                                    {
                                        DispositivoEntrada device = deviceEnumerator.Current;
                                        // Devices whose type equals this table value are skipped
                                        // entirely: no action relinking and no profile syncing.
                                        if ((int)device.TipoDispositivo != ConstantTable.Get(20192))
                                        {
                                            List<Core.Modelo.Mapeado>.Enumerator mappingEnumerator = device.Mapeados.GetEnumerator();
                                            try
                                            {
                                                while (mappingEnumerator.MoveNext())
                                                {
                                                    Core.Modelo.Mapeado mapeado = mappingEnumerator.Current;
                                                    if (mapeado.Accion != null)
                                                    {
                                                        // Deserialization creates fresh Accion objects. This
                                                        // swaps each one for the settings action whose
                                                        // NombreGUI_CBBox_Actual matches, so mappings share
                                                        // the runtime instances. Whatever the lookup returns
                                                        // replaces the loaded object.
                                                        mapeado.Accion = ActionLookup.Find(AppRuntime.Settings.Actions, mapeado.Accion.NombreGUI_CBBox_Actual);
                                                    }
                                                }
                                            }
                                            finally
                                            {
                                                mappingEnumerator.Dispose();
                                            }
                                            ControladorMIDI controller = device as ControladorMIDI;
                                            if (controller != null)
                                            {
                                                // For example, a profile with LCDsEditable false and
                                                // LCDs true sets controller.LCDs to true whatever
                                                // the file said; features marked editable keep their
                                                // loaded value.
                                                ControllerProfile profile = ControllerProfile.FindProfile(controller.Modelo);
                                                if (!profile.LCDsEditable)
                                                    controller.LCDs = profile.LCDs;
                                                if (!profile.MetersEditable)
                                                    controller.Meters = profile.Meters;
                                                if (!profile.TimecodeDisplayEditable)
                                                    controller.TimecodeDisplay = profile.TimecodeDisplay;
                                                if (!profile.AssignmentDisplayEditable)
                                                    controller.AssignmentDisplay = profile.AssignmentDisplay;
                                            }
                                        }
                                    }
                                }
                                finally
                                {
                                    deviceEnumerator.Dispose();
                                }
                            }
                        }
                        finally
                        {
                            configurationEnumerator.Dispose();
                        }
                    }
                    finally
                    {
                        if (reader != null)
                            reader.Dispose();
                    }
                }
            }
            finally
            {
                if (configurations == null)
                    configurations = new List<Configuracion>();
            }
        }

        public void Save()
        {
            string directory = Path.GetDirectoryName(filePath);
            if (!Directory.Exists(directory))
                Directory.CreateDirectory(directory);
            // Sorting reorders the live list itself, not just the written copy.
            SortConfigurations();
            Configuraciones stored = new Configuraciones();
            stored.Items = configurations;
            stored.Version = Configuraciones.VERSION;
            // Every configuration gets an entry here, even a null one, so the restore loop can
            // index servers without a missing key; serverMappings only has entries where a server
            // exists.
            Dictionary<Core.Modelo.Configuracion, ServidorOSC> servers = new Dictionary<Configuracion, ServidorOSC>();
            Dictionary<Core.Modelo.Configuracion, List<Core.Modelo.Mapeado>> serverMappings = new Dictionary<Configuracion, List<Mapeado>>();
            try
            {
                List<Core.Modelo.Configuracion>.Enumerator detachEnumerator = configurations.GetEnumerator();
                try
                {
                    while (detachEnumerator.MoveNext())
                    {
                        Core.Modelo.Configuracion configuration = detachEnumerator.Current;
                        // Only the first OSC server of each configuration is unhooked; any further
                        // servers are written with their mappings.
                        ServidorOSC server = System.Linq.Enumerable.FirstOrDefault<ServidorOSC>((IEnumerable<ServidorOSC>)configuration.GetDevicesOfType<ServidorOSC>());
                        // Dictionary.Add throws on a repeated key, which is why each configuration
                        // object must appear once.
                        servers.Add(configuration, server);
                        if (server != null)
                        {
                            serverMappings.Add(configuration, server.Mapeados);
                            // An empty list is put in place, so the server is written without its
                            // mappings.
                            server.Mapeados = new List<Mapeado>();
                        }
                    }
                }
                finally
                {
                    detachEnumerator.Dispose();
                }
                XmlSerializer serializer = new XmlSerializer(rootType, extraTypes);
                // Opening a StreamWriter on a path overwrites any existing file there.
                StreamWriter writer = new StreamWriter(filePath);
                try
                {
                    serializer.Serialize((TextWriter)writer, stored);
                }
                finally
                {
                    if (writer != null)
                        writer.Dispose();
                }
            }
            finally
            {
                // Runs in a finally block, so the unhooked mappings are put back even when
                // serialization throws, leaving the in-memory model as it was.
                List<Core.Modelo.Configuracion>.Enumerator restoreEnumerator = configurations.GetEnumerator();
                try
                {
                    while (restoreEnumerator.MoveNext())
                    {
                        Core.Modelo.Configuracion configuration = restoreEnumerator.Current;
                        ServidorOSC server = servers[configuration];
                        if (server != null)
                            server.Mapeados = serverMappings[configuration];
                    }
                }
                finally
                {
                    restoreEnumerator.Dispose();
                }
            }
        }

        private void SortConfigurations()
        {
            List<Core.Modelo.Configuracion> list = configurations;
            Comparison<Core.Modelo.Configuracion> comparison;
            // The comparison delegate is built once and cached in a static field; later sorts
            // reuse it.
            if (ConfigurationStore.ConfigurationComparerCache.SortComparison == null)
            {
                comparison = new Comparison<Core.Modelo.Configuracion>(ConfigurationStore.ConfigurationComparerCache.Instance.CompareConfigurations);
                ConfigurationStore.ConfigurationComparerCache.SortComparison = comparison;
            }
            else
                comparison = ConfigurationStore.ConfigurationComparerCache.SortComparison;
            // List.Sort is not stable, so configurations with equal names may swap places between
            // saves.
            list.Sort(comparison);
        }

        public void RemoveConfiguration(Core.Modelo.Configuracion configuration)
        {
            // Remove matches by equality and takes out only the first occurrence; if the
            // configuration is absent, nothing changes.
            bool removed = configurations.Remove(configuration);
        }

        /// <summary>
        /// Holds the single comparer instance and the cached delegate that SortConfigurations uses.
        /// </summary>
        [Serializable]
        internal sealed class ConfigurationComparerCache
        {
            public static Comparison<Core.Modelo.Configuracion> SortComparison;
            public static readonly ConfigurationStore.ConfigurationComparerCache Instance = new ConfigurationStore.ConfigurationComparerCache();

            public ConfigurationComparerCache()
            {
            }

            internal int CompareConfigurations(Core.Modelo.Configuracion first, Core.Modelo.Configuracion second)
            {
                // string.Compare is culture-sensitive: "alpha" sorts before "Beta" even though 'B'
                // has the lower character code, and a null name sorts before any non-null one.
                return string.Compare(first.Nombre, second.Nombre);
            }
        }
    }
}
