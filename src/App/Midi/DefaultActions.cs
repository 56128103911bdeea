/*
 * Builds the application's settings object and starts the runtime with it. The constructor fills
 * inherited settings fields from StringTable lookups and sets up a Translator over two language
 * text sources. It then calls SeedActions, sets the static MidiControlPanel visibility switches
 * from ConstantTable values, and calls BuildActionValues. Bootstrap registers a new instance and
 * two configuration types with AppRuntime. If TryAcquireInstance succeeds, it saves settings
 * (unless dry run) and hooks an assembly resolver that reads BaseDirectory back through
 * AppRuntime.Settings. The overrides at the end supply the windows and configuration type the
 * runtime asks for.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using Core;
using Core.Modelo;

namespace App.Midi
{
    internal partial class DefaultActions : SettingsStore
    {
        private static string hiddenText1;
        private static string hiddenText2;
        private static string hiddenText3;
        private static string hiddenText4;
        private static string hiddenText5;
        public static bool Flag1;
        public static int Number1;
        public static int Number2;
        public static string Text1;
        private static string hiddenText6;
        public static string Text2;
        public static string Text3;
        public static string Text4;
        public static string Text5;
        public static string Text6;
        public static string Text7;
        public static int Number3;
        public static int Number4;
        public static string Text8;
        public static string Text9;
        public static string Text10;
        public static string Text11;
        public static string Text12;
        public static string Text13;
        public static string Text14;
        public static string Text15;
        public static string Text16;
        public static string Text17;
        public static string Text18;
        public static string Text19;
        public static string Text20;
        public static string Text21;
        public static string Text22;
        public static string Text23;
        public static string Text24;
        public static string Text25;
        public static string Text26;
        public static string Text27;
        public static string Text28;
        public static string Text29;
        public static string Text30;
        public static string Text31;
        public static string Text32;
        public static string Text33;
        public static string Text34;
        public static string Text35;
        public static string Text36;
        public static string Text37;
        public static string Text38;
        public static string Text39;
        public static string Text40;
        public static string Text41;
        public static string Text42;
        public static string Text43;
        public static string Text44;
        public static string Text45;
        public static string Text46;
        public static string Text47;
        public static string Text48;
        public static string Text49;
        public static string Text50;
        public static string Text51;
        public static string Text52;
        public static string Text53;
        public static string Text54;
        public static string Text55;
        public static string Text56;
        public static string Text57;
        public static string Text58;
        public static string Text59;
        public static string Text60;
        public static string Text61;
        public static string Text62;
        public static string Text63;
        public static string Text64;
        public static string Text65;
        public static string Text66;
        public static string Text67;
        public static string Text68;
        public static string Text69;
        public static string Text70;
        public static string Text71;
        public static string Text72;
        public static string Text73;
        public static string Text74;
        public static string Text75;
        public static string Text76;
        public static string Text77;
        public static string Text78;
        public static string Text79;
        public static string Text80;
        public static string Text81;
        public static string Text82;
        public static string Text83;
        public static string Text84;
        public static string Text85;
        public static string Text86;
        public static string Text87;
        public static string Text88;
        public static string Text89;
        public static string Text90;
        public static string Text91;
        public static string Text92;
        public static string Text93;
        public static string Text94;
        public static string Text95;
        public static string Text96;
        public static string Text97;
        public static string Text98;
        public static string Text99;
        public static string Text100;
        public static string Text101;
        public static string Text102;
        /// <summary>
        /// Created empty in the constructor before SeedActions runs.
        /// </summary>
        private List<Accion> globalActions;
        private List<AccionShortcut> shortcuts;
        /// <summary>
        /// Hands out the list itself, so callers that add to it change this instance's shortcuts,
        /// and the setter can replace it with any list or null.
        /// </summary>
        public List<AccionShortcut> Shortcuts
        {
            get { return shortcuts; }
            set { shortcuts = value; }
        }
        /// <summary>
        /// Holds the constructor's dry_run flag; CreateWindow reads it to decide whether the new
        /// window gets an owner.
        /// </summary>
        private bool standalone;
        public bool IsStandalone
        {
            get { return standalone; }
        }
        public Dictionary<string, string> ActionValues;

        /// <summary>
        /// Both lists and the Translator are created before SeedActions, and the panel switches are
        /// set before BuildActionValues, so each call finds those already in place.
        /// </summary>
        public DefaultActions(bool dry_run = false)
        {
            globalActions = new List<Accion>();
            shortcuts = new List<AccionShortcut>();
            // Any nonzero constant turns logging on; only zero leaves it off.
            enableLogging = (ConstantTable.Get(6640) != 0);
            standalone = dry_run;
            theme = StringTable.Get(18788);
            version = StringTable.Get(18853);
            appName = StringTable.Get(18906);
            dataFilePath = StringTable.Get(18979);
            culture = StringTable.Get(18994);
            description = StringTable.Get(19015);
            // Keys come from casting two constants, so if both constants were equal, the second
            // Add would throw ArgumentException and construction would fail.
            Dictionary<InterfaceLanguage, TextBase> dict = new Dictionary<InterfaceLanguage, TextBase>();
            dict.Add((InterfaceLanguage)ConstantTable.Get(6644), new TextTable2());
            dict.Add((InterfaceLanguage)ConstantTable.Get(6648), new ResourceTexts());
            current = new Translator(dict);
            SeedActions();
            // These switches are static, so the most recently constructed instance decides them
            // for the whole panel; each is true for any nonzero constant.
            MidiControlPanel.FadersMotorizadosVisible = ConstantTable.Get(6652) != 0;
            MidiControlPanel.NumeroFadersVisible = ConstantTable.Get(6656) != 0;
            MidiControlPanel.EncodersVisible = ConstantTable.Get(6660) != 0;
            BuildActionValues();
        }

        public override string ExecutablePath
        {
            get { return BaseDirectory; }
        }

        /// <summary>
        /// Runs the base defaults first, then adds three keys only where they are absent, so a
        /// stored value, even an empty one, is never overwritten here.
        /// </summary>
        public override void ApplyDefaults()
        {
            base.ApplyDefaults();
            if (!values.ContainsKey(StringTable.Get(14420)))
            {
                values[StringTable.Get(14420)] = string.Empty;
            }
            if (!values.ContainsKey(StringTable.Get(14465)))
            {
                values[StringTable.Get(14465)] = string.Empty;
            }
            if (!values.ContainsKey(StringTable.Get(14480)))
            {
                // Unlike the two keys above, which default to an empty string, this key defaults
                // to a further table string.
                values[StringTable.Get(14480)] = StringTable.Get(14519);
            }
        }

        /// <summary>
        /// Only the first instance gets settings saved and the resolver hooked, since both steps
        /// wait on TryAcquireInstance; when it fails, the runtime is still initialized with these
        /// settings.
        /// </summary>
        public static void Bootstrap(bool dry_run = false)
        {
            DefaultActions instance = new DefaultActions(dry_run);
            DefaultActions settings = instance;
            // Array size and slot indexes all come from constants; an index at or past the size
            // would throw IndexOutOfRangeException before the runtime is initialized.
            Type[] configTypes = new Type[ConstantTable.Get(5588)];
            configTypes[ConstantTable.Get(5592)] = typeof(ConfiguracionT1);
            configTypes[ConstantTable.Get(5596)] = typeof(MidiControllerT1);
            AppRuntime.Initialize(settings, configTypes);
            if (AppRuntime.TryAcquireInstance())
            {
                // In a dry run BaseDirectory is neither set nor saved here, so ResolveAssembly
                // later uses whatever value it already had.
                if (!dry_run)
                {
                    // Uses the folder of the file this type was loaded from.
                    instance.BaseDirectory = Path.GetDirectoryName(instance.GetType().Assembly.Location);
                    instance.SaveSettings();
                }
                // Hooked only after BaseDirectory is set, because the resolver reads it from
                // AppRuntime.Settings on each lookup.
                AppDomain.CurrentDomain.AssemblyResolve += ResolveAssembly;
                AppRuntime.VerifyAccess();
            }
        }

        /// <summary>
        /// Resolves names in three steps: one specific name is refused at once, then an already
        /// loaded assembly with the same full name (ignoring case) is reused, and only then is a
        /// file loaded from BaseDirectory.
        /// </summary>
        private static Assembly ResolveAssembly(object sender, ResolveEventArgs args)
        {
            try
            {
                // Returning null leaves this name unresolved by this handler.
                if (args.Name == StringTable.Get(14530))
                {
                    return null;
                }
                var assembly = AppDomain.CurrentDomain.GetAssemblies()
                               .FirstOrDefault(a => string.Equals(a.FullName, args.Name, StringComparison.OrdinalIgnoreCase));
                if (assembly != null)
                {
                    return assembly;
                }
                // The array size comes from a constant while only one slot is set, so any further
                // slots stay '\0' and also act as separators in Split.
                char[] separators = new char[ConstantTable.Get(5600)];
                separators[ConstantTable.Get(5604)] = (char)ConstantTable.Get(5608);
                string[] fileParts = args.Name.Split(separators);
                // ToLower uses the current culture.
                string fileName = string.Concat(fileParts[ConstantTable.Get(5612)], StringTable.Get(14551).ToLower());
                // If AppRuntime.Settings is not a DefaultActions, the cast throws and the catch
                // below turns that into null.
                return Assembly.LoadFrom(Path.Combine(((DefaultActions)AppRuntime.Settings).BaseDirectory, fileName));
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// An owner is set only in standalone mode and only when an Application with a MainWindow
        /// exists; otherwise the window is returned with no owner.
        /// </summary>
        public override Window CreateWindow(bool autoplay = false)
        {
            RoutingWindow mainWindow = new RoutingWindow(autoplay);
            if (standalone)
            {
                if (Application.Current != null)
                {
                    if (Application.Current.MainWindow != null)
                    {
                        // In WPF an owned window stays above its owner and closes and minimizes
                        // with it.
                        mainWindow.Owner = Application.Current.MainWindow;
                    }
                }
            }
            return mainWindow;
        }

        public override System.Windows.Window OpenWindow(bool createConfigurationOnStart = false)
        {
            // Passes the caller's flag through and always sets the second argument to true.
            return new ConfigurationEditorWindow(createConfigurationOnStart, true);
        }

        public override Configuracion GetConfiguration()
        {
            // Each call returns a new ConfiguracionT1, so callers never share one instance.
            return new ConfiguracionT1();
        }

    }
}
