using System;

namespace App.Midi
{
    internal static class SingletonHolder82
    {
        internal static Exception Create(string message)
        {
            return new ArgumentException(message);
        }

        internal static Exception Call(string message)
        {
            return new ArgumentException(message);
        }

        internal static Exception caffc9a2e95538a67d93f711baeaee309(string message)
        {
            return new ArgumentException(message);
        }
    }

    internal static class FootSwitch
    {
        internal static bool Invoke(string address, string undefinedAddress)
        {
            return address != undefinedAddress;
        }
    }

    internal static class DataMapper
    {
        internal static bool Invoke(float value)
        {
            return float.IsInfinity(value);
        }
    }

    internal static class LogWriter
    {
        internal static void WriteLine(string message)
        {
            System.Diagnostics.Trace.WriteLine(message);
        }
    }

    internal static class IndexOutOfRangeFactory
    {
        internal static Exception Create()
        {
            return new IndexOutOfRangeException();
        }
    }

    internal static class NetworkValidation
    {
        internal static bool IsValidPort(string text)
        {
            return InputValidator.IsValidPort(text);
        }
    }
}
