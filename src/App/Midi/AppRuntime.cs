/*
 * Holds process-wide state for a WPF application: a translator, a settings store, a configuration
 * store built over the model types, and an update client. Initialize must run first. It builds the
 * translator, loads the settings, stores a language if none was saved, then builds the
 * configuration store and the update client. TryAcquireInstance uses a mutex named after the app
 * name to detect a second instance, and ReleaseMutex lets that mutex go. VerifyAccess synchronizes
 * through the update client and opens one of two windows depending on the returned status.
 */
using System;
using System.Collections.Generic;
using System.Windows;

using Core.Modelo;

using System.Globalization;
using System.Threading;
namespace App.Midi {
    internal static class AppRuntime {
        public static string StatusText;
        public static int MaxRetries;
        /// <summary>
        /// Null until Initialize runs. Settings, DataFolder, ConfigFilePath and TryAcquireInstance
        /// all read it, so calling them earlier throws a NullReferenceException.
        /// </summary>
        private static SettingsStore _settings;
        private static ConfigurationStore _model;
        private static UpdateClient _paths;
        private static System.Type[] _knownTypes;
        private static Translator _translator;
        /// <summary>
        /// Set by TryAcquireInstance. It is cleared only after a successful release, so a repeated
        /// ReleaseMutex call does nothing.
        /// </summary>
        private static System.Threading.Mutex _mutex;
        static AppRuntime() {
        }
        internal static Translator Translator {
            get {
                return _translator;
            }
        }
        public static System.Net.SecurityProtocolType SecurityProtocol {
            get {
                return (System.Net.SecurityProtocolType)ConstantTable.GetValue(10292);
            }
        }
        public static string DataFolder {
            get {
                // The folder name comes from Settings.Description, so the result is only valid
                // after Initialize has stored the settings.
                return PathCombiner.Invoke(SpecialFolderResolver.Invoke((System.Environment.SpecialFolder)ConstantTable.GetValue(10296)), Settings.Description);
            }
        }
        public static string ConfigFilePath {
            get {
                return PathCombiner.Invoke(DataFolder, StringTable.GetString(39238));
            }
        }
        public static SettingsStore Settings {
            get {
                return _settings;
            }
        }
        public static ConfigurationStore Model {
            get {
                return _model;
            }
        }
        public static UpdateClient Paths {
            get {
                return _paths;
            }
        }
        /// <summary>
        /// The known types are copied into a new list, so the added model types never alter the
        /// array passed to Initialize. A null _knownTypes makes the List constructor throw, and
        /// duplicate types are not filtered out.
        /// </summary>
        public static ConfigurationStore BuildModel(string path) {
            System.Collections.Generic.List<System.Type> types = new List<Type>(_knownTypes);
            types.Add(Type.GetTypeFromHandle(typeof(Core.Modelo.AccionShortcut).TypeHandle));
            types.Add(Type.GetTypeFromHandle(typeof(Core.Modelo.ControlMIDI).TypeHandle));
            types.Add(Type.GetTypeFromHandle(typeof(Core.Modelo.ControlTeclado).TypeHandle));
            types.Add(Type.GetTypeFromHandle(typeof(Core.Modelo.ControlXBox).TypeHandle));
            types.Add(Type.GetTypeFromHandle(typeof(Core.Modelo.ControlOSC).TypeHandle));
            types.Add(Type.GetTypeFromHandle(typeof(Core.Modelo.Teclado).TypeHandle));
            types.Add(Type.GetTypeFromHandle(typeof(Core.Modelo.ControladorMIDI).TypeHandle));
            types.Add(Type.GetTypeFromHandle(typeof(Core.Modelo.ServidorOSC).TypeHandle));
            return new ConfigurationStore(path, Type.GetTypeFromHandle(typeof(Core.Modelo.Configuraciones).TypeHandle), types.ToArray());
        }
        public static void Initialize(SettingsStore settings, System.Type[] knownTypes) {
            System.Collections.Generic.Dictionary<InterfaceLanguage, TextBase> texts = new Dictionary<InterfaceLanguage, TextBase>();
            texts.Add((InterfaceLanguage)ConstantTable.GetValue(10300), new TextCatalog());
            texts.Add((InterfaceLanguage)ConstantTable.GetValue(10304), new TextTable());
            _translator = new Translator(texts);
            // The store is initialized before it loads, and it is assigned to _settings before
            // ConfigFilePath is used below.
            settings.Initialize();
            _settings = settings;
            _knownTypes = knownTypes;
            settings.LoadSettings();
            string language = settings.Language;
            if (string.IsNullOrEmpty(language)) {
                // With no stored language, the current culture's two-letter code is compared with
                // one table string. On a match that string is used, otherwise the other one is.
                // The choice is saved, so later starts skip this branch.
                language = (CultureInfo.CurrentCulture.TwoLetterISOLanguageName.ToLower() == StringTable.GetString(39275)) ? StringTable.GetString(39275) : StringTable.GetString(39280);
                settings.Language = language;
                settings.SaveSettings();
            }
            Translator.SetLanguage(language);
            // This must follow the assignment of _settings, because ConfigFilePath reads
            // Settings.Description through DataFolder.
            _model = BuildModel(ConfigFilePath);
            _paths = new UpdateClient(settings.AppName, settings.DataFilePath, settings.Culture, DataFolder);
        }
        public static void ReleaseMutex() {
            try {
                if (_mutex != null) {
                    _mutex.ReleaseMutex();
                    _mutex = null;
                }
            } catch (System.Exception ex) {
                // Any failure here, such as releasing from a thread that does not own the mutex,
                // is swallowed. In that case _mutex stays set.
                ex.ToString();
            }
        }
        public static bool TryAcquireInstance() {
            bool createdNew = default;
            // createdNew is false when a mutex with this name already exists, for example one
            // created by another running process of the same app.
            _mutex = new Mutex(ConstantTable.GetValue(10308) != 0, _settings.AppName, out createdNew);
            if (!createdNew) {
                string message = string.Format(StringTable.GetString(39285), Settings.DisplayName);
                if (Settings.Language == StringTable.GetString(39280)) {
                    message = string.Format(StringTable.GetString(39336), Settings.DisplayName);
                }
                // The message text follows the stored language, and it is shown before the
                // application shuts down.
                MessageBox.Show(message, MessageDisplayer.Title, (System.Windows.MessageBoxButton)ConstantTable.GetValue(10312), (System.Windows.MessageBoxImage)ConstantTable.GetValue(10316), (System.Windows.MessageBoxResult)ConstantTable.GetValue(10320), (System.Windows.MessageBoxOptions)ConstantTable.GetValue(10324));
                try {
                    // Shutdown needs Application.Current. Any exception it raises is ignored, so
                    // the method still returns.
                    Application.Current.Shutdown();
                } catch (System.Exception) {
                }
                return ConstantTable.GetValue(10328) != 0;
            }
            return ConstantTable.GetValue(10332) != 0;
        }
        public static void VerifyAccess() {
            Option41 status;
            LicenseInfo license;
            status = Paths.Synchronize(out license);
            string exchanged = Paths.ExchangeData((ChargeLevel)ConstantTable.GetValue(10336));
            // Two status values route to a window created by Settings. Any other status opens
            // MainWindow6 with the license filled by Synchronize.
            if ((int)status == ConstantTable.GetValue(10340) || (int)status == ConstantTable.GetValue(10344)) {
                RoutingWindowBase window = (RoutingWindowBase)Settings.CreateWindow(ConstantTable.GetValue(10348) != 0);
                // The routing window is run by WindowRunner only when StaticHolder96.Execute
                // returns false.
                if (!StaticHolder96.Execute(window)) {
                    WindowRunner.Execute(window);
                    return;
                }
            } else {
                WindowRunner.Execute(new MainWindow6(license));
            }
        }
    }
}
