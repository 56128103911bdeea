/*
 * Keeps application settings as string key-value pairs in memory and persists them to Config.xml
 * as an XML-serialized list of Setting entries. LoadSettings rebuilds the dictionary from that
 * file, then ApplyDefaults adds any keys still missing. SaveSettings writes the whole dictionary
 * back, and both methods take the same lock. Typed properties go through the Get and Set helpers,
 * which convert to and from text, so changes stay in memory until SaveSettings runs. Derived
 * classes supply windows and configuration through the abstract members.
 */
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using System;
using System.Globalization;
using System.Windows;
using Core;
using Core.Modelo;

namespace App.Midi
{

    internal abstract class SettingsStore
    {

        /// <summary>
        /// This class never assigns these fields, so the read-only properties over them return null
        /// unless a derived class sets them.
        /// </summary>
        protected string appName, dataFilePath, culture, theme, version, description;

        protected Dictionary<string, Core.Modelo.Accion> actions = new Dictionary<string, Core.Modelo.Accion>();

        protected List<ControllerProfile> controllerProfiles;

        public static int instanceCount;

        protected bool autoSave, enableLogging, startMinimized;

        public static string ProgramFolder, ConfigFileName, BackupFolder, LogFolder, TempFolder, ExportFormat, ImportFormat;

        /// <summary>
        /// Backing store for every persisted setting, kept as text. It is created only in
        /// LoadSettings, so any Get or Set call before LoadSettings dereferences null.
        /// </summary>
        protected Dictionary<string, string> values;

        /// <summary>
        /// Per-instance lock shared by LoadSettings and SaveSettings, so a load and a save on the
        /// same instance do not interleave.
        /// </summary>
        private object syncRoot = new object();

        protected static Translator current;

        public abstract Window CreateWindow(bool configuracion_Cambiar=false);

        public abstract Core.Modelo.Configuracion GetConfiguration();

        public abstract void Initialize();

        public bool AutoSave
        {
            get { return autoSave; }
        }

        public string AppName
        {
            get { return appName; }
        }

        public string DataFilePath
        {
            get { return dataFilePath; }
        }

        /// <summary>
        /// Requires dataFilePath to hold at least three colons, because parts 0 to 3 are indexed
        /// and fewer parts throw IndexOutOfRangeException. For example, "x:y:z:w" gives "x:y:z/w"
        /// and "x:y::w" gives "x:y/w". Parts after the fourth are dropped.
        /// </summary>
        public string ResolvedPath
        {
            get
            {
                var _ip = dataFilePath;
                var a_ip = _ip.Split(":"[0]);
                var base_url = a_ip[0] + ":" + a_ip[1];
                if (!string.IsNullOrEmpty(a_ip[2])) {
                    base_url = base_url + ":" + a_ip[2];
                }
                var base_urlPluss = a_ip[3];

                if (!string.IsNullOrEmpty(base_urlPluss)) {
                    base_url = base_url + "/" + base_urlPluss;
                }
                return base_url;
            }
        }

        public string Culture
        {
            get { return culture; }
        }

        public string DisplayName
        {
            get { return theme; }
        }

        public string Version
        {
            get { return version; }
        }

        public string Description
        {
            get { return description; }
        }

        public static Translator Current
        {
            get { return current; }
        }

        public Dictionary<string, Core.Modelo.Accion> Actions
        {
            get { return actions; }
        }

        public List<ControllerProfile> ControllerProfiles {
            get { return controllerProfiles; }
        }

        /// <summary>
        /// Unlike CreateWindow, this has a default body that derived classes may override. It
        /// forwards the flag to the new editor window.
        /// </summary>
        public virtual Window OpenWindow(bool createConfigurationOnStart = false)
        {
            return new ConfigurationEditorWindowBase(createConfigurationOnStart);
        }

        public virtual string ExecutablePath {
            get {
               return Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
            }
          
        }

        public string SettingsFilePath {
            get {
                return Path.Combine(AppRuntime.DataFolder, "Config.xml");
            }
        }

        /// <summary>
        /// Replaces the dictionary rather than merging into it, so any unsaved in-memory changes
        /// are lost on reload. If the file is missing, only the defaults remain.
        /// </summary>
        public void LoadSettings()
        {
            lock (syncRoot)
            {
                var _configFile = SettingsFilePath;
              
                values = new Dictionary<string, string>();
                
                if (File.Exists(_configFile))
                {
                    var ser = new XmlSerializer(typeof(List<Setting>));
                    using (var sr = File.OpenText(_configFile))
                    {
                        var setTemp = (List<Setting>)ser.Deserialize(sr);
                        // ToDictionary throws ArgumentException if the file lists the same key
                        // twice. That exception is not caught here.
                        values = setTemp.ToDictionary( k=> { return k.Key; }, k => { return k.Value; });
                    }
                }
                // Runs after the file is read, so stored values win and defaults only fill gaps.
                ApplyDefaults();
            }
        }

        /// <summary>
        /// Adds only absent keys and never overwrites existing ones. An override that skips this
        /// base call leaves these keys absent, so MaxItems would read -1 instead of 10.
        /// AgreedTerms, RemainingTicks and IsActivated get no default here.
        /// </summary>
        public virtual void ApplyDefaults()
        {
            if (!values.ContainsKey(keys.WCFServices_ip))
            {
                values.Add(keys.WCFServices_ip, "");
            }

            if (!values.ContainsKey(keys.UltimaActualizacionConflictos))
            {
                values.Add(keys.UltimaActualizacionConflictos, "");
            }

            if (!values.ContainsKey(keys.WCFServices_Port))
            {
                values.Add(keys.WCFServices_Port, "");

            }

            if (!values.ContainsKey(keys.WCFPath_numReintentos))
            {
                // With this default, MaxItems reads 10 on a fresh install.
                SetInt(keys.WCFPath_numReintentos, 10);
            }

            if (!values.ContainsKey(keys.UsarWCFPath))
            {
                SetBool(keys.UsarWCFPath, false);
            }
        }

        /// <summary>
        /// Writes every entry in the dictionary, including the defaults added by ApplyDefaults.
        /// </summary>
        public void SaveSettings() {

            lock (syncRoot) {
                // Any exception, from creating the folder through serializing, is caught and
                // discarded, so callers get no signal that the save failed.
                try
                {
                    var _configFile = SettingsFilePath;
                    var _ruta = Path.GetDirectoryName(_configFile);

                    if (!Directory.Exists(_ruta)) {
                        Directory.CreateDirectory(_ruta);
                    }
                    var ser = new XmlSerializer(typeof(List<Setting>));

                    // File.CreateText truncates an existing file, so the file holds exactly the
                    // current dictionary.
                    using (var sr = File.CreateText(_configFile))
                    {
                        ser.Serialize(sr, values.Select(k => { return new Setting() { Key = k.Key, Value = k.Value }; }).ToList());
                    }
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// Stored under keys.WCFServices_ip. ApplyDefaults seeds that key with an empty string.
        /// </summary>
        public string Language
        {
            get
            {
                return GetString(keys.WCFServices_ip);
            }
            set
            {
                SetString(keys.WCFServices_ip, value);
            }
        }

        /// <summary>
        /// Stored under keys.WCFServices_Port, which defaults to an empty string.
        /// </summary>
        public string ExportPath
        {
            get
            {
                return GetString(keys.WCFServices_Port);
            }
            set
            {
                SetString(keys.WCFServices_Port, value);
            }
        }

        /// <summary>
        /// Stored under keys.WCFPath_numReintentos as decimal text.
        /// </summary>
        public int MaxItems
        {
            get
            {
                return GetInt(keys.WCFPath_numReintentos);
            }
            set
            {
                SetInt(keys.WCFPath_numReintentos, value);
            }
        }

        /// <summary>
        /// Stored under keys.UsarWCFPath, which defaults to "False".
        /// </summary>
        public bool ConfirmOnExit
        {
            get
            {
                return GetBool(keys.UsarWCFPath, false);
            }
            set
            {
                SetBool(keys.UsarWCFPath, value);
            }
        }

        /// <summary>
        /// Stored under keys.UltimaActualizacionConflictos. Its empty default reads as
        /// DateTime.MinValue.
        /// </summary>
        public DateTime LastModified
        {
            get
            {
                return GetDate(keys.UltimaActualizacionConflictos);
            }
            set
            {
                SetDate(keys.UltimaActualizacionConflictos, value);
            }
        }

        /// <summary>
        /// No default is applied, so this reads as an empty string until it is set.
        /// </summary>
        public string AgreedTerms
        {
            get
            {
                return GetString(keys.AgreedTerms);
            }
            set
            {
                SetString(keys.AgreedTerms, value);
            }
        }

        /// <summary>
        /// An absent key reads as -1, which callers treat as no countdown left.
        /// </summary>
        public int RemainingTicks
        {
            get
            {
                return GetInt(keys.RemainingTicks);
            }
            set
            {
                SetInt(keys.RemainingTicks, value);
            }
        }

        public bool IsActivated
        {
            get
            {
                return GetBool(keys.IsActivated, false);
            }
            set
            {
                SetBool(keys.IsActivated, value);
            }
        }

        /// <summary>
        /// Backed by a field rather than the dictionary, so SaveSettings does not persist it.
        /// </summary>
        public bool EnableLogging
        {
            get
            {
                return enableLogging;
            }
            set
            {
                enableLogging = value;
            }
        }

        public bool StartMinimized
        {
            get
            {
                return startMinimized;
            }
            set
            {
                startMinimized = value;
            }
        }

        /// <summary>
        /// An absent key gives an empty string, which is indistinguishable from a stored empty
        /// value.
        /// </summary>
        public string GetString(string Key) {
            var resultado = string.Empty;
            string _return;
            if (values.TryGetValue(Key, out _return))
            {
                resultado = _return;
            }
            return resultado;
        }

        public void SetString(string Key, string value) {
            values[Key] = value;
        }

        /// <summary>
        /// A null defaultValue with an absent key yields false.
        /// </summary>
        public bool GetBool(string Key, bool? defaultValue = false)
        {
            var resultado = false;
            string _return;

            if (values.TryGetValue(Key, out _return))
            {
                // Matches only the exact text "True" that SetBool writes, so stored "true" or "1"
                // reads as false.
                resultado = _return == true.ToString();
            }
            else if (defaultValue.HasValue)
            {
                resultado = defaultValue.Value;
            }
            return resultado;
        }

        public void SetBool(string Key,bool value)
        {
            values[Key] = value.ToString();
        }

        public int GetInt(string Key)
        {
            var resultado = -1;
            string _return;
            if (values.TryGetValue(Key, out _return))
            {
                // Throws FormatException on an empty or non-numeric stored value, for example if a
                // string was written under this key with SetString.
                resultado = int.Parse( _return);
            }
            return resultado;
        }
        public void SetInt(string Key, int value)
        {
            values[Key] = value.ToString();
        }

        /// <summary>
        /// Absent or empty values give DateTime.MinValue, so the empty default written by
        /// ApplyDefaults reads as MinValue.
        /// </summary>
        public DateTime GetDate(string Key)
        {
            var resultado = DateTime.MinValue;
            string _return;
            if (values.TryGetValue(Key, out _return))
            {
                if (!string.IsNullOrEmpty(_return))
                {
                    resultado = DateTime.Parse(_return, CultureInfo.InvariantCulture);
                }
            }
            return resultado;
        }

        /// <summary>
        /// Uses the invariant culture so the text parses back in GetDate on any machine. The
        /// default format keeps whole seconds but drops fractions of a second.
        /// </summary>
        public void SetDate(string Key, DateTime value)
        {
            values[Key] = value.ToString(CultureInfo.InvariantCulture);
        }


        /// <summary>
        /// Empty hook that derived classes override to react to a changed configuration.
        /// </summary>
        public virtual void OnConfigurationChanged(Core.Modelo.Configuracion configuracion) {
            
        }
    }
}
