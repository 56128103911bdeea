using System;

namespace App.Midi
{
    /// <summary>
    /// One application window found by ProcessMonitor. Two entries are equal when window and
    /// process agree, so the same window found twice is listed once.
    /// </summary>
    internal class ManagedApplicationInfo
    {
        public ManagedApplicationInfo(string name, IntPtr windowHandle, int processId, string runtimeVersion, int platformCode)
        {
            Name = name;
            WindowHandle = windowHandle;
            ProcessId = processId;
            RuntimeVersion = runtimeVersion;
            PlatformCode = platformCode;
        }

        public string Name { get; private set; }

        public IntPtr WindowHandle { get; private set; }

        public int ProcessId { get; private set; }

        public string RuntimeVersion { get; private set; }

        public int PlatformCode { get; private set; }

        public override bool Equals(object obj)
        {
            ManagedApplicationInfo other = obj as ManagedApplicationInfo;
            return other != null && other.WindowHandle == WindowHandle && other.ProcessId == ProcessId;
        }

        public override int GetHashCode()
        {
            return WindowHandle.GetHashCode() ^ ProcessId;
        }
    }
}
