// Proxy classes of the data model, the configuration file and the settings file.
using System;
using System.Collections.Generic;
using Core.Modelo;

namespace App.Midi
{
    internal static class StringCompare
    {
        internal static bool Invoke(string a, string b)
        {
            return a == b;
        }
    }

    internal static class StringFormatter
    {
        internal static string Invoke(string format, object arg)
        {
            return string.Format(format, arg);
        }
    }

    /// <summary>
    /// Reads one entry of a text table by its number.
    /// </summary>
    internal static class StaticHolder60
    {
        internal static T Call<T>(IDictionary<int, T> table, int key)
        {
            return table[key];
        }
    }

    /// <summary>
    /// Looks an action up by name; a name with no action gives null.
    /// </summary>
    internal static class ActionLookup
    {
        internal static Accion Find(Dictionary<string, Accion> actions, string key)
        {
            Accion accion;
            actions.TryGetValue(key, out accion);
            return accion;
        }
    }

    internal static class ValueHolder1110
    {
        internal static void Call(IDisposable disposable)
        {
            disposable.Dispose();
        }
    }
}
