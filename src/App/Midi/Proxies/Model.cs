// Proxy classes of the data model, the configuration file and the settings file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Input;
using System.Xml.Serialization;
using Core.Modelo;

namespace App.Midi
{
    internal static class StringCompare
    {
        internal static bool Call(string a, string b)
        {
            return a == b;
        }

        internal static bool Invoke(string a, string b)
        {
            return a == b;
        }

        internal static bool Execute(string a, string b)
        {
            return a == b;
        }

        internal static bool AreEqual(string a, string b)
        {
            return a == b;
        }

        internal static bool Matches(string a, string b)
        {
            return a == b;
        }

        internal static bool Equal(string a, string b)
        {
            return a == b;
        }

        internal static bool caffc9a2e95538a67d93f711baeaee309(string a, string b)
        {
            return a == b;
        }
    }

    internal static class StringFormatter
    {
        internal static string Call(string format, object arg)
        {
            return string.Format(format, arg);
        }

        internal static string Format(string format, object arg)
        {
            return string.Format(format, arg);
        }

        internal static string Invoke(string format, object arg)
        {
            return string.Format(format, arg);
        }

        internal static string caffc9a2e95538a67d93f711baeaee309(string format, object arg)
        {
            return string.Format(format, arg);
        }
    }

    /// <summary>
    /// Reads one entry of a text table by its number; with a format string instead of a table it
    /// formats the number into it.
    /// </summary>
    internal static class StaticHolder60
    {
        internal static T Invoke<T>(IDictionary<int, T> table, int key)
        {
            return table[key];
        }

        internal static T Call<T>(IDictionary<int, T> table, int key)
        {
            return table[key];
        }

        internal static T Apply<T>(IDictionary<int, T> table, int key)
        {
            return table[key];
        }

        internal static T Format<T>(IDictionary<int, T> table, int key)
        {
            return table[key];
        }

        internal static T c6ba73b0d804f6cfc44e43605196f7b7c<T>(IDictionary<int, T> table, int key)
        {
            return table[key];
        }
    }

    internal static class Krypton
    {
        internal static Accion Invoke(Dictionary<string, Accion> actions, string key)
        {
            Accion accion;
            actions.TryGetValue(key, out accion);
            return accion;
        }

        internal static Accion Find(Dictionary<string, Accion> actions, string key)
        {
            Accion accion;
            actions.TryGetValue(key, out accion);
            return accion;
        }
    }

    internal static class NullableHasValue
    {
        internal static bool Call(ref int? value)
        {
            return value.HasValue;
        }
    }

    internal static class ValueHolder762
    {
        internal static int Call(ref int? value)
        {
            return value.Value;
        }
    }

    // ConfigurationStore2

    internal static class ListCounter
    {
        internal static int Invoke(List<Configuracion> list)
        {
            return list.Count;
        }
    }

    internal static class TerrainPatch
    {
        internal static void Invoke(List<Configuracion> list, Configuracion configuracion)
        {
            list.Add(configuracion);
        }
    }

    internal static class SingletonHolder30
    {
        internal static bool Invoke(List<Configuracion> list, Configuracion configuracion)
        {
            return list.Remove(configuracion);
        }
    }

    internal static class StaticHolder56
    {
        internal static bool Call(string path)
        {
            return File.Exists(path);
        }
    }

    internal static class Jig
    {
        internal static XmlSerializer Call(Type type, Type[] extraTypes)
        {
            return new XmlSerializer(type, extraTypes);
        }
    }

    internal static class MasterFader
    {
        internal static StreamReader Call(string path)
        {
            return new StreamReader(path);
        }
    }

    internal static class SerializerReader
    {
        internal static object Invoke(XmlSerializer serializer, TextReader reader)
        {
            return serializer.Deserialize(reader);
        }
    }

    internal static class ValueHolder752
    {
        internal static List<Configuracion> Invoke(Configuraciones configuraciones)
        {
            return configuraciones.Items;
        }
    }

    internal static class SingletonHolder10
    {
        internal static void Invoke(Configuraciones configuraciones, List<Configuracion> items)
        {
            configuraciones.Items = items;
        }
    }

    internal static class SingletonHolder088
    {
        internal static void Invoke(Configuraciones configuraciones, string version)
        {
            configuraciones.Version = version;
        }
    }

    internal static class MouseDriver
    {
        internal static Configuraciones Call()
        {
            return new Configuraciones();
        }
    }

    internal static class ConfigurationListFactory
    {
        internal static List<Configuracion> Call()
        {
            return new List<Configuracion>();
        }
    }

    internal static class SpriteSheet
    {
        internal static List<Configuracion>.Enumerator Invoke(List<Configuracion> list)
        {
            return list.GetEnumerator();
        }
    }

    internal static class Vector
    {
        internal static bool Call(ref List<Configuracion>.Enumerator enumerator)
        {
            return enumerator.MoveNext();
        }
    }

    internal static class ConfigCurrentReader
    {
        internal static Configuracion Call(ref List<Configuracion>.Enumerator enumerator)
        {
            return enumerator.Current;
        }
    }

    internal static class DeviceInputSource
    {
        internal static List<DispositivoEntrada> Invoke(Configuracion configuracion)
        {
            return configuracion.DispositivosEntrada;
        }

        internal static List<DispositivoEntrada> caffc9a2e95538a67d93f711baeaee309(Configuracion configuracion)
        {
            return configuracion.DispositivosEntrada;
        }
    }

    internal static class DeviceEnumeratorGetter
    {
        internal static List<DispositivoEntrada>.Enumerator Invoke(List<DispositivoEntrada> list)
        {
            return list.GetEnumerator();
        }

        internal static List<DispositivoEntrada>.Enumerator c6ba73b0d804f6cfc44e43605196f7b7c(List<DispositivoEntrada> list)
        {
            return list.GetEnumerator();
        }
    }

    internal static class Journal
    {
        internal static bool Call(ref List<DispositivoEntrada>.Enumerator enumerator)
        {
            return enumerator.MoveNext();
        }

        internal static bool caffc9a2e95538a67d93f711baeaee309(ref List<DispositivoEntrada>.Enumerator enumerator)
        {
            return enumerator.MoveNext();
        }
    }

    internal static class StaticHolder25
    {
        internal static DispositivoEntrada Call(ref List<DispositivoEntrada>.Enumerator enumerator)
        {
            return enumerator.Current;
        }

        internal static DispositivoEntrada caffc9a2e95538a67d93f711baeaee309(ref List<DispositivoEntrada>.Enumerator enumerator)
        {
            return enumerator.Current;
        }
    }

    internal static class ValueHolder146
    {
        internal static List<Mapeado> Invoke(DispositivoEntrada dispositivo)
        {
            return dispositivo.Mapeados;
        }

        internal static List<Mapeado> c6ba73b0d804f6cfc44e43605196f7b7c(DispositivoEntrada dispositivo)
        {
            return dispositivo.Mapeados;
        }
    }

    internal static class ParticleEmitter
    {
        internal static List<Mapeado>.Enumerator Invoke(List<Mapeado> list)
        {
            return list.GetEnumerator();
        }
    }

    internal static class ValueHolder15
    {
        internal static bool Call(ref List<Mapeado>.Enumerator enumerator)
        {
            return enumerator.MoveNext();
        }
    }

    internal static class MappingCurrentReader
    {
        internal static Mapeado Call(ref List<Mapeado>.Enumerator enumerator)
        {
            return enumerator.Current;
        }
    }

    internal static class SingletonHolder065
    {
        internal static Accion Invoke(Mapeado mapeado)
        {
            return mapeado.Accion;
        }

        internal static Accion c6ba73b0d804f6cfc44e43605196f7b7c(Mapeado mapeado)
        {
            return mapeado.Accion;
        }
    }

    internal static class StaticHolder84
    {
        internal static void Call(Mapeado mapeado, Accion accion)
        {
            mapeado.Accion = accion;
        }

        internal static void Invoke(Mapeado mapeado, Accion accion)
        {
            mapeado.Accion = accion;
        }
    }

    internal static class MappingControlSetter
    {
        internal static void Call(Mapeado mapeado, Control control)
        {
            mapeado.Control = control;
        }

        internal static void Invoke(Mapeado mapeado, Control control)
        {
            mapeado.Control = control;
        }
    }

    internal static class ValueHolder117
    {
        internal static string Invoke(Accion accion)
        {
            return accion.NombreGUI_CBBox_Actual;
        }

        internal static string c6ba73b0d804f6cfc44e43605196f7b7c(Accion accion)
        {
            return accion.NombreGUI_CBBox_Actual;
        }
    }

    internal static class ControllerModelGetter
    {
        internal static ModelosControladoresMIDIEnum Invoke(ControladorMIDI controlador)
        {
            return controlador.Modelo;
        }
    }

    internal static class Formatter
    {
        internal static void Invoke(ControladorMIDI controlador, bool value)
        {
            controlador.LCDs = value;
        }
    }

    internal static class SingletonHolder20
    {
        internal static void Invoke(ControladorMIDI controlador, bool value)
        {
            controlador.Meters = value;
        }
    }

    internal static class SingletonHolder036
    {
        internal static void Invoke(ControladorMIDI controlador, bool value)
        {
            controlador.TimecodeDisplay = value;
        }
    }

    internal static class FeedbackSetter
    {
        internal static void Invoke(ControladorMIDI controlador, bool value)
        {
            controlador.AssignmentDisplay = value;
        }
    }

    internal static class ValueHolder1110
    {
        internal static void Invoke(IDisposable disposable)
        {
            disposable.Dispose();
        }

        internal static void Call(IDisposable disposable)
        {
            disposable.Dispose();
        }
    }

    internal static class Ivy
    {
        internal static string Call(string path)
        {
            return Path.GetDirectoryName(path);
        }
    }

    internal static class DirectoryChecker
    {
        internal static bool Call(string path)
        {
            return Directory.Exists(path);
        }
    }

    internal static class ValueHolder862
    {
        internal static void Call(string path)
        {
            Directory.CreateDirectory(path);
        }
    }

    internal static class ValueHolder129
    {
        internal static Dictionary<Configuracion, ServidorOSC> Call()
        {
            return new Dictionary<Configuracion, ServidorOSC>();
        }
    }

    internal static class MappingDictionaryFactory
    {
        internal static Dictionary<Configuracion, List<Mapeado>> Call()
        {
            return new Dictionary<Configuracion, List<Mapeado>>();
        }
    }

    internal static class ValueHolder432
    {
        internal static void Invoke(Dictionary<Configuracion, ServidorOSC> servers, Configuracion configuracion, ServidorOSC server)
        {
            servers.Add(configuracion, server);
        }
    }

    internal static class Grid2
    {
        internal static void Invoke(Dictionary<Configuracion, List<Mapeado>> mappings, Configuracion configuracion, List<Mapeado> list)
        {
            mappings.Add(configuracion, list);
        }
    }

    internal static class ServerLookup
    {
        internal static ServidorOSC Invoke(Dictionary<Configuracion, ServidorOSC> servers, Configuracion configuracion)
        {
            return servers[configuracion];
        }
    }

    internal static class MappingLookup
    {
        internal static List<Mapeado> Invoke(Dictionary<Configuracion, List<Mapeado>> mappings, Configuracion configuracion)
        {
            return mappings[configuracion];
        }
    }

    internal static class Gorse
    {
        internal static List<Mapeado> Call()
        {
            return new List<Mapeado>();
        }
    }

    internal static class SingletonHolder14
    {
        internal static void Invoke(ServidorOSC server, List<Mapeado> mappings)
        {
            server.Mapeados = mappings;
        }
    }

    internal static class SingletonHolder086
    {
        internal static StreamWriter Call(string path)
        {
            return new StreamWriter(path);
        }
    }

    internal static class StaticHolder44
    {
        internal static void Invoke(XmlSerializer serializer, TextWriter writer, Configuraciones configuraciones)
        {
            serializer.Serialize(writer, configuraciones);
        }
    }

    internal static class Tokenizer
    {
        internal static void Invoke(List<Configuracion> list, Comparison<Configuracion> comparison)
        {
            list.Sort(comparison);
        }
    }

    internal static class ComparerCacheFactory
    {
        internal static ConfigurationStore2.ConfigurationComparerCache Call()
        {
            return new ConfigurationStore2.ConfigurationComparerCache();
        }
    }

    internal static class Kestrel
    {
        internal static string Invoke(Configuracion configuracion)
        {
            return configuracion.Nombre;
        }
    }

    internal static class SingletonHolder52
    {
        internal static int Invoke(string a, string b)
        {
            return string.Compare(a, b);
        }
    }

    // ConfiguracionT1 and the keyboard hooks

    internal static class SingletonHolder08
    {
        internal static Dictionary<ControlTeclado, string> caffc9a2e95538a67d93f711baeaee309()
        {
            return new Dictionary<ControlTeclado, string>();
        }
    }

    internal static class TimerHandle
    {
        internal static ControlTeclado Call()
        {
            return new ControlTeclado();
        }

        internal static ControlTeclado caffc9a2e95538a67d93f711baeaee309()
        {
            return new ControlTeclado();
        }
    }

    internal static class KeySetter2
    {
        internal static void Invoke(ControlTeclado control, Key key)
        {
            control.Tecla = key;
        }

        internal static void c6ba73b0d804f6cfc44e43605196f7b7c(ControlTeclado control, Key key)
        {
            control.Tecla = key;
        }
    }

    internal static class SingletonHolder70
    {
        internal static void Invoke(ControlTeclado control, bool value)
        {
            control.Control = value;
        }

        internal static void c6ba73b0d804f6cfc44e43605196f7b7c(ControlTeclado control, bool value)
        {
            control.Control = value;
        }
    }

    internal static class SingletonHolder034
    {
        internal static void Invoke(ControlTeclado control, bool value)
        {
            control.Shift = value;
        }

        internal static void c6ba73b0d804f6cfc44e43605196f7b7c(ControlTeclado control, bool value)
        {
            control.Shift = value;
        }
    }

    internal static class AltModifierSetter
    {
        internal static void Invoke(ControlTeclado control, bool value)
        {
            control.Alt = value;
        }

        internal static void c6ba73b0d804f6cfc44e43605196f7b7c(ControlTeclado control, bool value)
        {
            control.Alt = value;
        }
    }

    internal static class SingletonHolder084
    {
        internal static bool c6ba73b0d804f6cfc44e43605196f7b7c(ControlTeclado control)
        {
            return control.Control;
        }
    }

    internal static class ControlFlagReader
    {
        internal static bool c6ba73b0d804f6cfc44e43605196f7b7c(ControlTeclado control)
        {
            return control.Alt;
        }
    }

    internal static class StaticHolder90
    {
        internal static void c6ba73b0d804f6cfc44e43605196f7b7c(Dictionary<ControlTeclado, string> table, ControlTeclado control, string text)
        {
            table.Add(control, text);
        }
    }

    internal static class Wicker
    {
        internal static bool c6ba73b0d804f6cfc44e43605196f7b7c(Dictionary<ControlTeclado, string> table, ControlTeclado control)
        {
            return table.ContainsKey(control);
        }
    }

    internal static class Loam
    {
        internal static string c6ba73b0d804f6cfc44e43605196f7b7c(Dictionary<ControlTeclado, string> table, ControlTeclado control)
        {
            return table[control];
        }
    }

    internal static class SingletonHolder076
    {
        internal static int c6ba73b0d804f6cfc44e43605196f7b7c(List<Mapeado> list)
        {
            return list.Count;
        }
    }

    internal static class ListAdder2
    {
        internal static void c6ba73b0d804f6cfc44e43605196f7b7c(List<string> list, string item)
        {
            list.Add(item);
        }
    }

    internal static class SingletonHolder51
    {
        internal static ConfiguracionT1.MappingFilters caffc9a2e95538a67d93f711baeaee309()
        {
            return new ConfiguracionT1.MappingFilters();
        }
    }

    internal static class ShortcutModifierProvider
    {
        internal static string Invoke(Accion accion)
        {
            return accion.NombreGUI_CBBox_Actual;
        }

        internal static string GetModifier(AccionShortcut accion)
        {
            return accion.NombreGUI_CBBox_Actual;
        }

        internal static string c6ba73b0d804f6cfc44e43605196f7b7c(AccionShortcut accion)
        {
            return accion.NombreGUI_CBBox_Actual;
        }
    }

    internal static class ActionNameProvider
    {
        internal static string Call(object name)
        {
            return name.ToString();
        }

        internal static string GetName(object name)
        {
            return name.ToString();
        }

        internal static string caffc9a2e95538a67d93f711baeaee309(object name)
        {
            return name.ToString();
        }
    }
}

namespace Core.Modelo
{
    internal static class DeviceIdSetter
    {
        internal static void Invoke(DispositivoEntrada dispositivo, string id)
        {
            dispositivo.Id = id;
        }
    }

    internal static class ValueHolder982
    {
        internal static void Invoke(DispositivoEntrada dispositivo, string nombre)
        {
            dispositivo.Nombre = nombre;
        }
    }

    internal static class PropertySetter
    {
        internal static void Invoke(DispositivoEntrada dispositivo, string color)
        {
            dispositivo.Color = color;
        }
    }

    internal static class ObjectCloner
    {
        internal static object Invoke(object objeto)
        {
            return Utiles.Clonar(objeto);
        }
    }
}
