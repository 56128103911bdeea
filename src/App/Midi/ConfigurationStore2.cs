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
    /// <summary>
    /// Holds the configurations read from one XML file and writes them back sorted, using the root
    /// and extra types passed to the constructor for both reading and writing.
    /// </summary>
    public class ConfigurationStore2
    {
        private string filePath;
        private Type rootType;
        private Type[] extraTypes;
        private List<Core.Modelo.Configuracion> configurations = new List<Core.Modelo.Configuracion>();

        public ConfigurationStore2(string filePath, Type rootType, Type[] extraTypes)
        {
            this.filePath = filePath;
            this.rootType = rootType;
            this.extraTypes = extraTypes;
        }

        public List<Core.Modelo.Configuracion> Configurations
        {
            get { return configurations; }
        }

        public bool HasConfigurations
        {
            get { return !(configurations != null) ? ConstantTable.Get(20188) != 0 : ListCounter.Invoke(configurations) == ConstantTable.Get(20184); }
        }

        public void AddConfiguration(Core.Modelo.Configuracion configuration)
        {
            TerrainPatch.Invoke(configurations, configuration);
        }

        /// <summary>
        /// Replaces the list with what the file holds. If the file is absent or reading fails
        /// partway, the finally block still leaves an empty list rather than null, but the
        /// exception keeps propagating.
        /// </summary>
        public void Load()
        {
            // Cleared first so a failed read is detectable below and never leaves the previous
            // list in place.
            configurations = (List<Core.Modelo.Configuracion>)null;
            try
            {
                if (StaticHolder56.Call(filePath))
                {
                    XmlSerializer serializer = Jig.Call(rootType, extraTypes);
                    StreamReader reader = MasterFader.Call(filePath);
                    try
                    {
                        Configuraciones stored = (Configuraciones)SerializerReader.Invoke(serializer, (TextReader)reader);
                        configurations = ValueHolder752.Invoke(stored);
                        List<Core.Modelo.Configuracion>.Enumerator configurationEnumerator = SpriteSheet.Invoke(configurations);
                        try
                        {
                            while (Vector.Call(ref configurationEnumerator))
                            {
                                List<Core.Modelo.DispositivoEntrada>.Enumerator deviceEnumerator = DeviceEnumeratorGetter.Invoke(DeviceInputSource.Invoke(ConfigCurrentReader.Call(ref configurationEnumerator)));
                                try
                                {
                                    while (Journal.Call(ref deviceEnumerator))
                                    {
                                        DispositivoEntrada device = StaticHolder25.Call(ref deviceEnumerator);
                                        // Devices of one type are skipped entirely, so neither
                                        // their mappings are relinked nor their controller
                                        // defaults applied.
                                        if ((int)device.TipoDispositivo != ConstantTable.Get(20192))
                                        {
                                            List<Core.Modelo.Mapeado>.Enumerator mappingEnumerator = ParticleEmitter.Invoke(ValueHolder146.Invoke(device));
                                            try
                                            {
                                                while (ValueHolder15.Call(ref mappingEnumerator))
                                                {
                                                    Core.Modelo.Mapeado mapeado = MappingCurrentReader.Call(ref mappingEnumerator);
                                                    // Mappings without an action are left as they are;
                                                    // only those with one are pointed at the matching
                                                    // entry in the application's action catalog.
                                                    if (SingletonHolder065.Invoke(mapeado) != null)
                                                    {
                                                        StaticHolder84.Invoke(mapeado, Krypton.Invoke(AppRuntime.Settings.Actions, ValueHolder117.Invoke(SingletonHolder065.Invoke(mapeado))));
                                                    }
                                                }
                                            }
                                            finally
                                            {
                                                mappingEnumerator.Dispose();
                                            }
                                            // Only MIDI controllers get model defaults; other
                                            // device types stop after relinking.
                                            ControladorMIDI controller = device as ControladorMIDI;
                                            if (controller != null)
                                            {
                                                // FindProfile returns null when no profile matches
                                                // the controller's model, so each model in use needs
                                                // an entry in the profile list.
                                                ControllerProfile profile = ControllerProfile.FindProfile(ControllerModelGetter.Invoke(controller));
                                                // Each default is applied only when its guarding
                                                // flag on the profile is false; a profile with the
                                                // flag set keeps the value read from the file.
                                                if (!profile.LCDsEditable)
                                                    Formatter.Invoke(controller, profile.LCDs);
                                                if (!profile.MetersEditable)
                                                    SingletonHolder20.Invoke(controller, profile.Meters);
                                                if (!profile.TimecodeDisplayEditable)
                                                    SingletonHolder036.Invoke(controller, profile.TimecodeDisplay);
                                                if (!profile.AssignmentDisplayEditable)
                                                    FeedbackSetter.Invoke(controller, profile.AssignmentDisplay);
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
                            ValueHolder1110.Invoke(reader);
                    }
                }
            }
            finally
            {
                // Runs even when an exception escapes, so Configurations is never null after Load.
                if (configurations == null)
                    configurations = ConfigurationListFactory.Call();
            }
        }

        /// <summary>
        /// Creates the directory if needed, sorts the list in place, then writes it with the
        /// current version. Server mappings are detached only for the write and put back
        /// afterwards.
        /// </summary>
        public void Save()
        {
            string directory = Ivy.Call(filePath);
            if (!DirectoryChecker.Call(directory))
                ValueHolder862.Call(directory);
            SortConfigurations();
            Configuraciones stored = MouseDriver.Call();
            SingletonHolder10.Invoke(stored, configurations);
            SingletonHolder088.Invoke(stored, Configuraciones.VERSION);
            // Records every configuration, including those without a server (stored as null), so
            // the restore loop can look each one up.
            Dictionary<Core.Modelo.Configuracion, ServidorOSC> servers = ValueHolder129.Call();
            Dictionary<Core.Modelo.Configuracion, List<Core.Modelo.Mapeado>> serverMappings = MappingDictionaryFactory.Call();
            try
            {
                List<Core.Modelo.Configuracion>.Enumerator detachEnumerator = SpriteSheet.Invoke(configurations);
                try
                {
                    while (Vector.Call(ref detachEnumerator))
                    {
                        Core.Modelo.Configuracion configuration = ConfigCurrentReader.Call(ref detachEnumerator);
                        ServidorOSC server = System.Linq.Enumerable.FirstOrDefault<ServidorOSC>((IEnumerable<ServidorOSC>)configuration.GetControlsOfType<ServidorOSC>());
                        ValueHolder432.Invoke(servers, configuration, server);
                        if (server != null)
                        {
                            // The server's own mapping list is kept here so the exact same list
                            // object can be reattached after writing.
                            Grid2.Invoke(serverMappings, configuration, ValueHolder146.Invoke(server));
                            // The server gets a new list while serializing, so its mappings are
                            // not written into the file.
                            SingletonHolder14.Invoke(server, Gorse.Call());
                        }
                    }
                }
                finally
                {
                    detachEnumerator.Dispose();
                }
                XmlSerializer serializer = Jig.Call(rootType, extraTypes);
                StreamWriter writer = SingletonHolder086.Call(filePath);
                try
                {
                    StaticHolder44.Invoke(serializer, (TextWriter)writer, stored);
                }
                finally
                {
                    if (writer != null)
                        ValueHolder1110.Invoke(writer);
                }
            }
            finally
            {
                List<Core.Modelo.Configuracion>.Enumerator restoreEnumerator = SpriteSheet.Invoke(configurations);
                try
                {
                    while (Vector.Call(ref restoreEnumerator))
                    {
                        Core.Modelo.Configuracion configuration = ConfigCurrentReader.Call(ref restoreEnumerator);
                        ServidorOSC server = ServerLookup.Invoke(servers, configuration);
                        if (server != null)
                            SingletonHolder14.Invoke(server, MappingLookup.Invoke(serverMappings, configuration));
                    }
                }
                finally
                {
                    restoreEnumerator.Dispose();
                }
            }
        }

        /// <summary>
        /// Sorts in place; the list order changes for callers of Configurations as well. The
        /// comparison delegate is created once and reused for every call.
        /// </summary>
        private void SortConfigurations()
        {
            List<Core.Modelo.Configuracion> list = configurations;
            Comparison<Core.Modelo.Configuracion> comparison;
            if (ConfigurationStore2.ConfigurationComparerCache.SortComparison == null)
            {
                comparison = new Comparison<Core.Modelo.Configuracion>(ConfigurationStore2.ConfigurationComparerCache.Instance.CompareConfigurations);
                ConfigurationStore2.ConfigurationComparerCache.SortComparison = comparison;
            }
            else
                comparison = ConfigurationStore2.ConfigurationComparerCache.SortComparison;
            Tokenizer.Invoke(list, comparison);
        }

        /// <summary>
        /// Removing a configuration that is not in the list leaves the list unchanged; the result
        /// is not used.
        /// </summary>
        public void RemoveConfiguration(Core.Modelo.Configuracion configuration)
        {
            bool removed = SingletonHolder30.Invoke(configurations, configuration);
        }

        /// <summary>
        /// Shared holder for the sort comparison so one delegate instance serves every store.
        /// </summary>
        [Serializable]
        internal sealed class ConfigurationComparerCache
        {
            public static Comparison<Core.Modelo.Configuracion> SortComparison;
            public static readonly ConfigurationStore2.ConfigurationComparerCache Instance = ComparerCacheFactory.Call();

            public ConfigurationComparerCache()
            {
            }

            /// <summary>
            /// Orders two configurations by comparing one value taken from each.
            /// </summary>
            internal int CompareConfigurations(Core.Modelo.Configuracion first, Core.Modelo.Configuracion second)
            {
                return SingletonHolder52.Invoke(Kestrel.Invoke(first), Kestrel.Invoke(second));
            }
        }
    }
}
