using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Input;

namespace App.Midi
{
    /// <summary>
    /// Global keyboard hook of the system (user32 WH_KEYBOARD_LL). Every key pressed or released in
    /// any program raises KeyPressed or KeyReleased on the thread that called Start, which must pump
    /// messages (the WPF dispatcher does).
    /// </summary>
    internal class KeyboardMonitor
    {
        private const int WH_KEYBOARD_LL = 13;
        private const int WM_KEYDOWN = 0x0100;
        private const int WM_KEYUP = 0x0101;
        private const int WM_SYSKEYDOWN = 0x0104;
        private const int WM_SYSKEYUP = 0x0105;

        private delegate IntPtr LowLevelKeyboardProc(int nCode, IntPtr wParam, IntPtr lParam);

        [StructLayout(LayoutKind.Sequential)]
        private struct KBDLLHOOKSTRUCT
        {
            public int vkCode;
            public int scanCode;
            public int flags;
            public int time;
            public IntPtr dwExtraInfo;
        }

        [DllImport("user32.dll", SetLastError = true)]
        private static extern IntPtr SetWindowsHookEx(int idHook, LowLevelKeyboardProc lpfn, IntPtr hMod, uint dwThreadId);

        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool UnhookWindowsHookEx(IntPtr hhk);

        [DllImport("user32.dll")]
        private static extern IntPtr CallNextHookEx(IntPtr hhk, int nCode, IntPtr wParam, IntPtr lParam);

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr GetModuleHandle(string lpModuleName);

        // The delegate is kept in a field so the garbage collector does not free it while the
        // system still calls it.
        private LowLevelKeyboardProc proc;
        private IntPtr hook;
        private bool blockHandledKeys;

        public event EventHandler<KeyMonitorEventArgs> KeyPressed;
        public event EventHandler<KeyMonitorEventArgs> KeyReleased;

        public KeyboardMonitor()
        {
            proc = new LowLevelKeyboardProc(HookCallback);
        }

        /// <summary>
        /// Installs the hook. With blockHandledKeys, a key whose event a listener marked as handled
        /// is not passed on to the other programs. Throws when the system refuses the hook.
        /// </summary>
        public void Start(bool blockHandledKeys)
        {
            this.blockHandledKeys = blockHandledKeys;
            hook = SetWindowsHookEx(WH_KEYBOARD_LL, proc, GetModuleHandle(null), 0);
            if (hook == IntPtr.Zero)
            {
                throw new Win32Exception(Marshal.GetLastWin32Error());
            }
        }

        public void Stop()
        {
            if (hook != IntPtr.Zero)
            {
                UnhookWindowsHookEx(hook);
                hook = IntPtr.Zero;
            }
        }

        private IntPtr HookCallback(int nCode, IntPtr wParam, IntPtr lParam)
        {
            if (nCode >= 0)
            {
                int message = wParam.ToInt32();
                EventHandler<KeyMonitorEventArgs> handler = null;
                if (message == WM_KEYDOWN || message == WM_SYSKEYDOWN)
                {
                    handler = KeyPressed;
                }
                else if (message == WM_KEYUP || message == WM_SYSKEYUP)
                {
                    handler = KeyReleased;
                }
                if (handler != null)
                {
                    KBDLLHOOKSTRUCT data = (KBDLLHOOKSTRUCT)Marshal.PtrToStructure(lParam, typeof(KBDLLHOOKSTRUCT));
                    KeyMonitorEventArgs args = new KeyMonitorEventArgs(KeyInterop.KeyFromVirtualKey(data.vkCode));
                    handler(this, args);
                    if (blockHandledKeys && args.Handled)
                    {
                        return new IntPtr(1);
                    }
                }
            }
            return CallNextHookEx(hook, nCode, wParam, lParam);
        }
    }
}
