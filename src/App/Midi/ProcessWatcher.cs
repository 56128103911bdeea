using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace App.Midi
{
    /// <summary>
    /// Lists the running processes that show a main window. ProcessMonitor uses it on a 64-bit
    /// platform beside its window enumeration.
    /// </summary>
    internal class ProcessWatcher
    {
        public IEnumerable<ManagedApplicationInfo> GetApplications()
        {
            List<ManagedApplicationInfo> applications = new List<ManagedApplicationInfo>();
            foreach (Process process in Process.GetProcesses())
            {
                using (process)
                {
                    try
                    {
                        if (process.MainWindowHandle != IntPtr.Zero)
                        {
                            applications.Add(new ManagedApplicationInfo(process.MainWindowTitle, process.MainWindowHandle, process.Id, string.Empty, ConstantTable.GetInt32(9740)));
                        }
                    }
                    catch (InvalidOperationException)
                    {
                        // The process exited while it was being read.
                    }
                }
            }
            return applications;
        }
    }
}
