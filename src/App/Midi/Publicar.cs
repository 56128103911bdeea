using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Input;
using Core.Modelo;

namespace App.Midi
{
    /// <summary>
    /// Sends shortcut keys to the program that has the keyboard focus, as if they were typed
    /// (user32 keybd_event).
    /// </summary>
    internal static class Publicar
    {
        private const uint KEYEVENTF_KEYUP = 0x0002;

        [DllImport("user32.dll")]
        private static extern void keybd_event(byte bVk, byte bScan, uint dwFlags, UIntPtr dwExtraInfo);

        /// <summary>
        /// Presses and releases the shortcut's key, holding Ctrl, Alt and Shift down around it when
        /// the shortcut asks for them.
        /// </summary>
        public static void EjecutarClicDesdeConsoleButton(AccionShortcut accion, object origen)
        {
            if (accion.Ctrl)
            {
                Pulsar(Key.LeftCtrl);
            }
            if (accion.Alt)
            {
                Pulsar(Key.LeftAlt);
            }
            if (accion.Shift)
            {
                Pulsar(Key.LeftShift);
            }
            Pulsar(accion.Key);
            Soltar(accion.Key);
            if (accion.Shift)
            {
                Soltar(Key.LeftShift);
            }
            if (accion.Alt)
            {
                Soltar(Key.LeftAlt);
            }
            if (accion.Ctrl)
            {
                Soltar(Key.LeftCtrl);
            }
        }

        /// <summary>
        /// The keys that type a slot index: one digit key per decimal digit, most significant first.
        /// </summary>
        public static IEnumerable<Key> ObtenerModifiersSegunIndice(int indice)
        {
            List<Key> teclas = new List<Key>();
            foreach (char digito in indice.ToString())
            {
                teclas.Add(Key.D0 + (digito - '0'));
            }
            return teclas;
        }

        private static void Pulsar(Key tecla)
        {
            keybd_event((byte)KeyInterop.VirtualKeyFromKey(tecla), 0, 0, UIntPtr.Zero);
        }

        private static void Soltar(Key tecla)
        {
            keybd_event((byte)KeyInterop.VirtualKeyFromKey(tecla), 0, KEYEVENTF_KEYUP, UIntPtr.Zero);
        }
    }
}
