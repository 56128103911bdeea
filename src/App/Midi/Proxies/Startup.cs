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
    // AppRuntime: text sources, model, single instance and the first window.

    internal static class ValueHolder60
    {
        internal static bool Invoke(string value)
        {
            return string.IsNullOrEmpty(value);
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

    internal static class SingletonHolder16
    {
        internal static string Call(object value)
        {
            return value.ToString();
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

    // Text sources.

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
    }

    internal static class StringConcatenator
    {
        internal static string Invoke(string str0, string str1)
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

}
