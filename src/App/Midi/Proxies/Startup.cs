using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Management;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Threading;
using Core.Modelo;

namespace App.Midi
{
    // App2: entry point, splash screen and application run.

    internal static class StartupInitializer
    {
        internal static void Run()
        {
            RuntimeHelpers.RunClassConstructor(typeof(StringTable).TypeHandle);
        }
    }

    internal static class Organizer
    {
        internal static SplashScreen Call(string resourceName)
        {
            return new SplashScreen(resourceName);
        }
    }

    internal static class StartupGuard
    {
        internal static void Invoke(SplashScreen splashScreen, bool autoClose)
        {
            splashScreen.Show(autoClose);
        }
    }

    internal static class SingletonHolder126
    {
        internal static void Invoke(App2 app)
        {
            app.Run();
        }
    }

    // AppRuntime: text sources, model, single instance and the first window.

    internal static class DictionaryFactory
    {
        internal static Dictionary<ReleaseChannel, TextBase> Invoke()
        {
            return new Dictionary<ReleaseChannel, TextBase>();
        }

        internal static Dictionary<string, string> Create()
        {
            return new Dictionary<string, string>();
        }
    }

    internal static class SingletonHolder87
    {
        internal static void Execute(Dictionary<ReleaseChannel, TextBase> texts, ReleaseChannel language, TextBase table)
        {
            texts.Add(language, table);
        }
    }

    internal static class ValueHolder60
    {
        internal static bool Invoke(string value)
        {
            return string.IsNullOrEmpty(value);
        }
    }

    internal static class CurrentCultureAccessor
    {
        internal static CultureInfo Invoke()
        {
            return CultureInfo.CurrentCulture;
        }
    }

    internal static class SingletonHolder033
    {
        internal static string Execute(CultureInfo culture)
        {
            return culture.TwoLetterISOLanguageName;
        }
    }

    internal static class NameFormatter
    {
        internal static string Execute(string value)
        {
            return value.ToLower();
        }

        internal static string Invoke(string value)
        {
            return value.ToLower();
        }

        internal static string Format(string value)
        {
            return value.ToLower();
        }
    }

    internal static class SpecialFolderResolver
    {
        internal static string Invoke(Environment.SpecialFolder folder)
        {
            return Environment.GetFolderPath(folder);
        }
    }

    internal static class PathCombiner
    {
        internal static string Invoke(string path1, string path2)
        {
            return Path.Combine(path1, path2);
        }
    }

    internal static class ValueHolder202
    {
        internal static List<Type> Invoke(Type[] types)
        {
            return new List<Type>(types);
        }
    }

    internal static class ListAppender
    {
        internal static void Execute(List<Type> types, Type type)
        {
            types.Add(type);
        }
    }

    internal static class SendLevel
    {
        internal static Type Invoke(RuntimeTypeHandle handle)
        {
            return Type.GetTypeFromHandle(handle);
        }
    }

    internal static class SingletonHolder014
    {
        internal static Type[] Execute(List<Type> types)
        {
            return types.ToArray();
        }
    }

    internal static class Fjord
    {
        internal static void Execute(Mutex mutex)
        {
            mutex.ReleaseMutex();
        }
    }

    internal static class SingletonHolder16
    {
        internal static string Execute(Exception exception)
        {
            return exception.ToString();
        }

        internal static string Call(object value)
        {
            return value.ToString();
        }

        internal static string GetText(StringBuilder text)
        {
            return text.ToString();
        }
    }

    internal static class MutexFactory
    {
        internal static Mutex Invoke(bool initiallyOwned, string name, ref bool createdNew)
        {
            return new Mutex(initiallyOwned, name, out createdNew);
        }
    }

    internal static class SingletonHolder047
    {
        internal static MessageBoxResult Invoke(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult, MessageBoxOptions options)
        {
            return MessageBox.Show(messageBoxText, caption, button, icon, defaultResult, options);
        }
    }

    internal static class ApplicationDispatcher
    {
        internal static Application Invoke()
        {
            return Application.Current;
        }

        internal static Application Call()
        {
            return Application.Current;
        }
    }

    internal static class ShutdownInvoker
    {
        internal static void Execute(Application application)
        {
            application.Shutdown();
        }
    }

    internal static class StaticHolder96
    {
        internal static bool Execute(RoutingWindowBase window)
        {
            return window.Cerrar;
        }
    }

    internal static class WindowRunner
    {
        internal static void Execute(Window window)
        {
            window.Show();
        }
    }

    // DefaultActions: settings, controller profiles, panel switches and legacy conversion.

    internal static class SingletonHolder75
    {
        internal static void Invoke(bool visible)
        {
            MidiControlPanel.FadersMotorizadosVisible = visible;
        }
    }

    internal static class Bridge
    {
        internal static void Invoke(bool visible)
        {
            MidiControlPanel.NumeroFadersVisible = visible;
        }
    }

    internal static class SwitchHolder
    {
        internal static void Invoke(bool visible)
        {
            MidiControlPanel.EncodersVisible = visible;
        }
    }

    internal static class PresetStore
    {
        internal static List<ControllerProfile> Create()
        {
            return new List<ControllerProfile>();
        }
    }

    internal static class SettingsCollection
    {
        internal static void Add(List<ControllerProfile> profiles, ControllerProfile profile)
        {
            profiles.Add(profile);
        }
    }

    internal static class DictionaryWriter
    {
        internal static void Set(Dictionary<string, string> dictionary, string key, string value)
        {
            dictionary[key] = value;
        }
    }

    internal static class SingletonHolder06
    {
        internal static bool Invoke(Dictionary<string, string> dictionary, string key)
        {
            return dictionary.ContainsKey(key);
        }
    }

    internal static class DictionaryReader
    {
        internal static string Invoke(Dictionary<string, string> dictionary, string key)
        {
            return dictionary[key];
        }
    }

    internal static class ActionValuesReader
    {
        internal static Dictionary<string, Accion>.ValueCollection Invoke(Dictionary<string, Accion> actions)
        {
            return actions.Values;
        }
    }

    internal static class ControllerWrapper
    {
        internal static string Invoke(SolvoTra.ModeloV1.Controladora controladora)
        {
            return controladora.Nombre;
        }
    }

    internal static class SingletonHolder41
    {
        internal static bool Invoke(SolvoTra.ModeloV1.Controladora controladora)
        {
            return controladora.MackieControl;
        }
    }

    internal static class ValueHolder96
    {
        internal static bool Invoke(SolvoTra.ModeloV1.Controladora controladora)
        {
            return controladora.UsarCanal;
        }
    }

    internal static class ControlListReader
    {
        internal static List<SolvoTra.ModeloV1.Control> Invoke(SolvoTra.ModeloV1.Controladora controladora)
        {
            return controladora.Controles;
        }
    }

    internal static class ValueHolder50
    {
        internal static void Invoke(Configuracion configuracion, string nombre)
        {
            configuracion.Nombre = nombre;
        }
    }

    internal static class MidiVersionReader
    {
        internal static Guid Get()
        {
            return Guid.NewGuid();
        }
    }

    internal static class PluginIdSetter
    {
        internal static void Invoke(ControladorMIDI controlador, string id)
        {
            controlador.Id = id;
        }
    }

    internal static class DeviceNameReader
    {
        internal static string Invoke(ControladorMIDI controlador)
        {
            return controlador.Id;
        }
    }

    internal static class ModelSetter
    {
        internal static void Invoke(ControladorMIDI controlador, ModelosControladoresMIDIEnum modelo)
        {
            controlador.Modelo = modelo;
        }
    }

    internal static class ModelReader
    {
        internal static ModelosControladoresMIDIEnum Invoke(ControladorMIDI controlador)
        {
            return controlador.Modelo;
        }
    }

    internal static class SerialFlagSetter
    {
        internal static void Invoke(ControladorMIDI controlador, bool ignorarCanal)
        {
            controlador.IgnorarCanal = ignorarCanal;
        }
    }

    internal static class StaticHolder12
    {
        internal static bool Invoke(ControladorMIDI controlador)
        {
            return controlador.IgnorarCanal;
        }
    }

    internal static class VersionInfo
    {
        internal static void Invoke(List<DispositivoEntrada> dispositivos, DispositivoEntrada dispositivo)
        {
            dispositivos.Add(dispositivo);
        }
    }

    internal static class ControlMidiFactory
    {
        internal static ControlMIDI Create()
        {
            return new ControlMIDI();
        }
    }

    internal static class ControlIdSetter
    {
        internal static void Invoke(ControlMIDI control, string idDispositivo)
        {
            control.IdDispositivo = idDispositivo;
        }
    }

    internal static class StaticHolder01
    {
        internal static void Invoke(ControlMIDI control, TiposMensajesMIDIEnum tipo)
        {
            control.TipoMensajeMIDI = tipo;
        }
    }

    internal static class PropertyReader
    {
        internal static TiposMensajesMIDIEnum Invoke(ControlMIDI control)
        {
            return control.TipoMensajeMIDI;
        }
    }

    internal static class StaticHolder66
    {
        internal static void Invoke(ControlMIDI control, int? canal)
        {
            control.Canal = canal;
        }
    }

    internal static class SecondValueSetter
    {
        internal static void Invoke(ControlMIDI control, int? direccion)
        {
            control.Direccion = direccion;
        }
    }

    internal static class StaticHolder51
    {
        internal static void Invoke(ControlMIDI control, int? valorMin)
        {
            control.ValorMin = valorMin;
        }
    }

    internal static class ExtraValueSetter
    {
        internal static void Invoke(ControlMIDI control, int? valorMax)
        {
            control.ValorMax = valorMax;
        }
    }

    internal static class MessageTypeReader
    {
        internal static SolvoTra.ModeloV1.TiposMensajesMIDI? Invoke(SolvoTra.ModeloV1.Control control)
        {
            return control.TipoMensaje;
        }
    }

    internal static class ControlNameAccessor
    {
        internal static string Invoke(SolvoTra.ModeloV1.Control control)
        {
            return control.Nombre;
        }
    }

    internal static class ControlKeyReader
    {
        internal static string Invoke(SolvoTra.ModeloV1.Control control)
        {
            return control.Nombre;
        }
    }

    internal static class ControlValueReader
    {
        internal static int Invoke(SolvoTra.ModeloV1.Control control)
        {
            return control.MessageAddress.Direccion.GetValueOrDefault();
        }
    }

    internal static class SoundBank
    {
        internal static int Invoke(SolvoTra.ModeloV1.Control control)
        {
            return control.ValorMinimo;
        }
    }

    internal static class ExtraValueReader
    {
        internal static int Invoke(SolvoTra.ModeloV1.Control control)
        {
            return control.ValorMaximo;
        }
    }

    internal static class SingletonHolder098
    {
        internal static int? Invoke(SolvoTra.ModeloV1.Control control)
        {
            return control.Indice;
        }
    }

    internal static class Inlet
    {
        internal static System.Windows.Input.Key Invoke(AccionShortcut accionShortcut)
        {
            return accionShortcut.Key;
        }
    }

    internal static class Hasher
    {
        internal static bool Invoke(AccionShortcut accionShortcut)
        {
            return accionShortcut.Ctrl;
        }
    }

    internal static class ActionShortcutAccessor3
    {
        internal static bool Invoke(AccionShortcut accionShortcut)
        {
            return accionShortcut.Alt;
        }
    }

    internal static class ActionShortcutAccessor4
    {
        internal static bool Invoke(AccionShortcut accionShortcut)
        {
            return accionShortcut.Shift;
        }
    }

    internal static class ControlShortcutAccessor1
    {
        internal static System.Windows.Input.Key Invoke(SolvoTra.ModeloV1.ControlShortcut controlShortcut)
        {
            return controlShortcut.Key;
        }
    }

    internal static class Magnet
    {
        internal static bool Invoke(SolvoTra.ModeloV1.ControlShortcut controlShortcut)
        {
            return controlShortcut.Ctrl;
        }
    }

    internal static class ControlShortcutAccessor3
    {
        internal static bool Invoke(SolvoTra.ModeloV1.ControlShortcut controlShortcut)
        {
            return controlShortcut.Alt;
        }
    }

    internal static class SingletonHolder068
    {
        internal static bool Invoke(SolvoTra.ModeloV1.ControlShortcut controlShortcut)
        {
            return controlShortcut.Shift;
        }
    }

    internal static class MappingFactory
    {
        internal static Mapeado Create(Accion accion, ControlMIDI control)
        {
            return new Mapeado(accion, control);
        }
    }

    internal static class SingletonHolder31
    {
        internal static void Invoke(List<Mapeado> mapeados, Mapeado mapeado)
        {
            mapeados.Add(mapeado);
        }
    }

    internal static class Mapper
    {
        internal static string Invoke(Assembly assembly)
        {
            return assembly.FullName;
        }
    }

    internal static class ResolveNameReader
    {
        internal static string Invoke(ResolveEventArgs args)
        {
            return args.Name;
        }
    }

    // Text sources.

    internal static class CatalogLoader
    {
        internal static void Load(TextBase catalog, Dictionary<int, string> table)
        {
            catalog.Textos = table;
        }
    }

    internal static class StringEquality
    {
        internal static bool AreEqual(Dictionary<int, string> labels, int key)
        {
            return labels.ContainsKey(key);
        }
    }

    // Licence: machine fingerprint, licence dates and the countdown.

    internal static class StringFormatter2
    {
        internal static string Invoke(string str0, string str1, string str2)
        {
            return string.Concat(str0, str1, str2);
        }

        internal static string Concat(string str0, string str1, string str2)
        {
            return string.Concat(str0, str1, str2);
        }
    }

    internal static class StringConcatenator
    {
        internal static string Invoke(string str0, string str1)
        {
            return string.Concat(str0, str1);
        }

        internal static string Concat(string str0, string str1)
        {
            return string.Concat(str0, str1);
        }

        internal static string caffc9a2e95538a67d93f711baeaee309(string str0, string str1)
        {
            return string.Concat(str0, str1);
        }
    }

    internal static class ValueHolder127
    {
        internal static MD5 Invoke()
        {
            return MD5.Create();
        }
    }

    internal static class ValueHolder130
    {
        internal static Encoding Invoke()
        {
            return Encoding.ASCII;
        }
    }

    internal static class SingletonHolder027
    {
        internal static byte[] Call(Encoding encoding, string text)
        {
            return encoding.GetBytes(text);
        }
    }

    internal static class ValueHolder114
    {
        internal static byte[] Call(MD5 md5, byte[] buffer)
        {
            return md5.ComputeHash(buffer);
        }
    }

    internal static class ValueHolder140
    {
        internal static string Invoke(ref char value)
        {
            return value.ToString();
        }
    }

    internal static class IntFormatter
    {
        internal static string Invoke(ref int value)
        {
            return value.ToString();
        }
    }

    internal static class ModeSwitch
    {
        internal static ManagementObjectSearcher Invoke(string queryString)
        {
            return new ManagementObjectSearcher(queryString);
        }
    }

    internal static class ValueHolder118
    {
        internal static ManagementObjectCollection Call(ManagementObjectSearcher searcher)
        {
            return searcher.Get();
        }
    }

    internal static class AnimationClip
    {
        internal static ManagementObjectCollection.ManagementObjectEnumerator Call(ManagementObjectCollection collection)
        {
            return collection.GetEnumerator();
        }
    }

    internal static class EnumeratorAdvance
    {
        internal static bool Call(ManagementObjectCollection.ManagementObjectEnumerator enumerator)
        {
            return enumerator.MoveNext();
        }

        internal static bool Invoke<T>(ref List<T>.Enumerator enumerator)
        {
            return enumerator.MoveNext();
        }
    }

    internal static class ValueHolder49
    {
        internal static ManagementBaseObject Call(ManagementObjectCollection.ManagementObjectEnumerator enumerator)
        {
            return enumerator.Current;
        }
    }

    internal static class WmiPropertyReader
    {
        internal static object Call(ManagementObject managementObject, string propertyName)
        {
            return managementObject[propertyName];
        }
    }

    internal static class StringArrayLengthAccessor
    {
        internal static string Invoke(string value)
        {
            return value.Trim();
        }

        internal static string Call(string value)
        {
            return value.Trim();
        }
    }

    internal static class SingletonHolder019
    {
        internal static bool Invoke(string value)
        {
            return string.IsNullOrEmpty(value);
        }
    }

    internal static class SingletonHolder059
    {
        internal static DateTime Invoke(string s, string format, IFormatProvider provider)
        {
            return DateTime.ParseExact(s, format, provider);
        }
    }

    internal static class SingletonHolder83
    {
        internal static CultureInfo Invoke()
        {
            return CultureInfo.InvariantCulture;
        }
    }

    internal static class NullableDateInit
    {
        internal static void Invoke(ref DateTime? result, DateTime value)
        {
            result = value;
        }
    }

    internal static class DateAdder
    {
        internal static DateTime Invoke(ref DateTime date, double days)
        {
            return date.AddDays(days);
        }
    }

    internal static class SingletonHolder54
    {
        internal static DateTime Invoke(ref DateTime date, int months)
        {
            return date.AddMonths(months);
        }
    }

    internal static class DateHelper
    {
        internal static bool Invoke(ref DateTime? date)
        {
            return date.HasValue;
        }
    }

    internal static class SingletonHolder138
    {
        internal static DateTime Invoke(ref DateTime? date)
        {
            return date.Value;
        }
    }

    internal static class SingletonHolder023
    {
        internal static DateTime Invoke()
        {
            return DateTime.Now;
        }
    }

    internal static class CurrentTime
    {
        internal static DateTime Invoke()
        {
            return DateTime.Now;
        }
    }

    internal static class SingletonHolder078
    {
        internal static TimeSpan Invoke(ref DateTime date, DateTime value)
        {
            return date.Subtract(value);
        }
    }

    internal static class TimeSpanDays
    {
        internal static int Invoke(ref TimeSpan span)
        {
            return span.Days;
        }
    }

    internal static class DatePart
    {
        internal static DateTime Invoke(ref DateTime date)
        {
            return date.Date;
        }
    }

    internal static class DateComparer
    {
        internal static bool Invoke(DateTime t1, DateTime t2)
        {
            return t1 < t2;
        }
    }

    internal static class SingletonHolder044
    {
        internal static bool Invoke(DateTime t1, DateTime t2)
        {
            return t1 > t2;
        }
    }

    internal static class SingletonHolder030
    {
        internal static bool Invoke(DateTime t1, DateTime t2)
        {
            return t1 > t2;
        }
    }

    internal static class TimerStopper
    {
        internal static void Call(DispatcherTimer timer)
        {
            timer.Stop();
        }
    }

    internal static class ValueHolder1052
    {
        internal static void Call(DispatcherTimer timer)
        {
            timer.Start();
        }
    }

    internal static class TimerIntervalSetter
    {
        internal static void Call(DispatcherTimer timer, TimeSpan interval)
        {
            timer.Interval = interval;
        }
    }

    internal static class TimeSpanFactory
    {
        internal static TimeSpan Invoke(double seconds)
        {
            return TimeSpan.FromSeconds(seconds);
        }
    }

    internal static class BeamSettings
    {
        internal static void Call(CountdownNotifier.StateChangedHandler handler, CountdownNotifier sender, CountdownNotifier.StateChangedEventArgs e)
        {
            handler(sender, e);
        }
    }

    internal static class SingletonHolder32
    {
        internal static void Call(DispatcherTimer timer, EventHandler handler)
        {
            timer.Tick += handler;
        }
    }

    // Windows: the consent window and the small dialogs.

    internal static class SingletonHolder79
    {
        internal static void Invoke(ConsentWindow window)
        {
            window.InitializeComponent();
        }
    }

    internal static class StaticHolder68
    {
        internal static void Invoke(Window window, RoutedEventHandler handler)
        {
            window.Loaded += handler;
        }
    }

    internal static class CheckBoxReader
    {
        internal static bool? Call(CheckBox checkBox)
        {
            return checkBox.IsChecked;
        }
    }

    internal static class ValueHolder126
    {
        internal static bool Invoke(ref bool? value)
        {
            return value.GetValueOrDefault();
        }
    }

    internal static class ValueHolder7
    {
        internal static bool Invoke(ref bool? value)
        {
            return value.HasValue;
        }
    }

    internal static class UriFactory
    {
        internal static string Invoke(string stringToEscape)
        {
            return Uri.EscapeUriString(stringToEscape);
        }
    }

    internal static class ClipboardWriter
    {
        internal static void Invoke(string fileName)
        {
            Process.Start(fileName);
        }
    }

    internal static class PathResolver
    {
        internal static void Invoke(Window window, string title)
        {
            window.Title = title;
        }
    }

    internal static class Ballast
    {
        internal static void Call(TextBlock textBlock, string text)
        {
            textBlock.Text = text;
        }
    }

    internal static class SingletonHolder129
    {
        internal static InlineCollection Call(Span span)
        {
            return span.Inlines;
        }
    }

    internal static class InlineCaster
    {
        internal static Inline Call(InlineCollection inlines)
        {
            return inlines.FirstInline;
        }
    }

    internal static class InlineHelper
    {
        internal static void Call(Run run, string text)
        {
            run.Text = text;
        }
    }

    internal static class ValueHolder132
    {
        internal static void Call(ContentControl control, string content)
        {
            control.Content = content;
        }
    }

    internal static class ValueHolder8
    {
        internal static void Invoke(Window window)
        {
            window.Close();
        }

        internal static void Run(Window window)
        {
            window.Close();
        }
    }

    internal static class SingletonHolder118
    {
        internal static Uri Invoke(string uriString, UriKind uriKind)
        {
            return new Uri(uriString, uriKind);
        }
    }

    internal static class ComponentLoader
    {
        internal static void Invoke(object component, Uri resourceLocator)
        {
            Application.LoadComponent(component, resourceLocator);
        }

        internal static void Load(object component, Uri resourceLocator)
        {
            Application.LoadComponent(component, resourceLocator);
        }
    }

    internal static class RoutedEventBinder
    {
        internal static void Call(Button button, RoutedEventHandler handler)
        {
            button.Click += handler;
        }
    }
}
