using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Core.Modelo;

namespace App.Midi
{
    // Workspace control: MidiWorkspace, WorkspaceThumbnail, ControlBinder, ControlRefresher.

    internal static class Parser
    {
        internal static string Invoke(string text, int start, int length)
        {
            return text.Substring(start, length);
        }

        internal static string Substring(string text, int start, int length)
        {
            return text.Substring(start, length);
        }
    }

    internal static class ValueHolder302
    {
        internal static string Invoke(string text)
        {
            return text.Trim();
        }
    }

    internal static class ElementHandlerAttacher
    {
        internal static void Invoke(FrameworkElement element, RoutedEventHandler handler)
        {
            element.Loaded += handler;
        }
    }

    internal static class PanControl
    {
        internal static void Invoke(FrameworkElement element, RoutedEventHandler handler)
        {
            element.Loaded -= handler;
        }
    }

    internal static class WindowBinder
    {
        internal static void Initialize(Window window)
        {
            window.Activate();
        }
    }

    internal static class ControlsHelper
    {
        internal static FrameworkElement FindChild(FrameworkElement element, string name)
        {
            return VisualTreeExtensions.FindChild(element, name);
        }

        internal static List<DependencyObject> FindChildren(DependencyObject element, string name)
        {
            return VisualTreeExtensions.FindVisualChildren(element, name);
        }
    }

    internal static class TrackSelector
    {
        internal static Mapeado Invoke(ControlBase control)
        {
            return control.Mapping;
        }
    }

    internal static class NameEqualityComparer
    {
        internal static bool Call(string first, string second)
        {
            return string.Equals(first, second);
        }

        internal static bool AreEqual(object first, string second)
        {
            return Equals(first, second);
        }

        internal static bool Matches(object first, string second)
        {
            return Equals(first, second);
        }
    }

    internal static class MaxValueWriter
    {
        internal static void Invoke(ControlMIDI control, int? value)
        {
            control.ValorMax = value;
        }
    }

    internal static class StateMachine
    {
        internal static TipoComandos Invoke(Accion action)
        {
            return action.ComandosRecibidos;
        }
    }

    internal static class Bog
    {
        internal static Dispatcher Invoke(object application)
        {
            return ((Application)application).Dispatcher;
        }
    }

    internal static class SingletonHolder012
    {
        internal static void Invoke(Dispatcher dispatcher, Action action)
        {
            dispatcher.BeginInvoke(action);
        }
    }

    internal static class SelectedNameReader
    {
        internal static string Invoke(ControllerSelector selector)
        {
            return selector.IdDispositivo;
        }
    }

    internal static class SingletonHolder65
    {
        internal static void Invoke(ControllerSelector selector, string name)
        {
            selector.IdDispositivo = name;
        }
    }

    internal static class DeviceNameProvider
    {
        internal static string Invoke(Core.Modelo.Control control)
        {
            return control.IdDispositivo;
        }
    }

    // Keyboard: KeyboardHook, DeferredKeyboardHook, KeyHookStub, ShortcutTable.

    internal static class ValueHolder32
    {
        internal static Key Invoke(KeyEventArgs e)
        {
            return e.Key;
        }
    }

    internal static class SystemKeyReader
    {
        internal static Key Invoke(KeyEventArgs e)
        {
            return e.SystemKey;
        }
    }

    internal static class ModifierReader
    {
        internal static ModifierKeys Call()
        {
            return Keyboard.Modifiers;
        }
    }

    internal static class KeyListContains
    {
        internal static bool Invoke(List<Key> keys, Key key)
        {
            return keys.Contains(key);
        }
    }

    internal static class KeyMapContains
    {
        internal static bool Invoke(Dictionary<Key, ControlTeclado> keys, Key key)
        {
            return keys.ContainsKey(key);
        }
    }

    internal static class KeyMapLookup
    {
        internal static ControlTeclado Invoke(Dictionary<Key, ControlTeclado> keys, Key key)
        {
            return keys[key];
        }
    }

    internal static class StaticHolder75
    {
        internal static void Invoke(Dictionary<Key, ControlTeclado> keys, Key key, ControlTeclado control)
        {
            keys.Add(key, control);
        }
    }

    internal static class ValueHolder672
    {
        internal static void Invoke(Dictionary<Key, ControlTeclado> keys, Key key)
        {
            keys.Remove(key);
        }
    }

    internal static class BufferPool
    {
        internal static void Invoke(Dictionary<Key, ControlTeclado> keys)
        {
            keys.Clear();
        }
    }

    internal static class Notifier
    {
        internal static void Invoke(Window window, KeyEventHandler handler)
        {
            window.KeyDown += handler;
        }
    }

    internal static class KeyUpSubscriber
    {
        internal static void Invoke(Window window, KeyEventHandler handler)
        {
            window.KeyUp += handler;
        }
    }

    internal static class KeyDownUnsubscriber
    {
        internal static void Invoke(Window window, KeyEventHandler handler)
        {
            window.KeyDown -= handler;
        }
    }

    internal static class Chisel
    {
        internal static void Invoke(Window window, KeyEventHandler handler)
        {
            window.KeyUp -= handler;
        }
    }

    internal static class HookKeyReader
    {
        internal static Key Invoke(KeyMonitorEventArgs e)
        {
            return e.Key;
        }
    }

    internal static class HandledSetter
    {
        internal static void Invoke(KeyMonitorEventArgs e, bool handled)
        {
            e.Handled = handled;
        }
    }

    internal static class ValueHolder62
    {
        internal static bool Invoke(InputDevice.ControlChangedEventArgs e)
        {
            return e.Handled;
        }
    }

    internal static class Umbra
    {
        internal static void Invoke(Dictionary<Key, bool> keys, Key key, bool handled)
        {
            keys[key] = handled;
        }
    }

    internal static class ValueHolder71
    {
        internal static bool Invoke(Dictionary<Key, bool> keys, Key key)
        {
            return keys[key];
        }
    }

    internal static class Indigo
    {
        internal static void Invoke(Dictionary<Key, bool> keys, Key key)
        {
            keys.Remove(key);
        }
    }

    internal static class LockEnter
    {
        internal static void Call(object lockObject, ref bool lockTaken)
        {
            Monitor.Enter(lockObject, ref lockTaken);
        }

        internal static void Invoke(object lockObject, ref bool lockTaken)
        {
            Monitor.Enter(lockObject, ref lockTaken);
        }
    }

    internal static class LockExit
    {
        internal static void Call(object lockObject)
        {
            Monitor.Exit(lockObject);
        }

        internal static void Invoke(object lockObject)
        {
            Monitor.Exit(lockObject);
        }
    }

    internal static class StaticHolder04
    {
        internal static Exception Call()
        {
            return new NotImplementedException();
        }
    }

    internal static class SingletonHolder067
    {
        internal static Dictionary<Key, ShortcutCommand> CreateShortcutMap()
        {
            return new Dictionary<Key, ShortcutCommand>();
        }
    }

    internal static class DictionaryHelper
    {
        internal static void Add(Dictionary<Key, ShortcutCommand> shortcuts, Key key, ShortcutCommand command)
        {
            shortcuts.Add(key, command);
        }
    }

    internal static class KeyMapChecker
    {
        internal static bool ContainsKey(Dictionary<Key, ShortcutCommand> shortcuts, Key key)
        {
            return shortcuts.ContainsKey(key);
        }
    }

    internal static class KeyMapReader
    {
        internal static ShortcutCommand GetValue(Dictionary<Key, ShortcutCommand> shortcuts, Key key)
        {
            return shortcuts[key];
        }
    }
}
