/*
 * Keeps a bindable list of running applications current by polling the desktop's windows. The
 * constructor starts a 500 ms idle-priority timer and also queues one immediate refresh. Each pass
 * runs RefreshApplications, which builds a snapshot from one entry per window-owning process and,
 * under the 64-bit flag, entries from ProcessWatcher. It then reconciles the shared applications
 * list against that snapshot and sets the collection's load state. InspectProcess reads a
 * process's loaded modules to decide whether it hosts a runtime, and caches each answer per
 * process ID in three dictionaries.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Threading;

namespace App.Midi
{
    internal class ProcessMonitor
    {
        /// <summary>
        /// Wraps the applications list, so in-place changes to that list show through
        /// ApplicationList after Items.Refresh.
        /// </summary>
        private readonly ApplicationCollection applicationList;
        private readonly ProcessWatcher processWatcher;
        private readonly int currentProcessId;
        private readonly bool is64BitPlatform;
        private readonly List<ManagedApplicationInfo> applications = new List<ManagedApplicationInfo>();
        /// <summary>
        /// Cache of InspectProcess results keyed by process ID. GetApplicationInfos clears it on
        /// each refresh, while the version and platform dictionaries are only overwritten.
        /// </summary>
        private readonly Dictionary<int, bool> managedByProcessId = new Dictionary<int, bool>();
        private readonly Dictionary<int, string> versionsByProcessId = new Dictionary<int, string>();
        private readonly Dictionary<int, int> platformCodesByProcessId = new Dictionary<int, int>();
        /// <summary>
        /// At ApplicationIdle priority, ticks run only once the dispatcher has no higher-priority
        /// work.
        /// </summary>
        private readonly DispatcherTimer refreshTimer = new DispatcherTimer(DispatcherPriority.ApplicationIdle);

        public ProcessMonitor()
        {
            applicationList = new ApplicationCollection(applications);
            applicationList.State = LoadState.Loading;
            currentProcessId = Process.GetCurrentProcess().Id;
            is64BitPlatform = PlatformCheck.Is64BitPlatform;
            refreshTimer.Interval = TimeSpan.FromMilliseconds(500d);
            refreshTimer.Tick += OnRefreshTimerTick;
            refreshTimer.Start();
            // ProcessWatcher is created only under this flag, and RefreshApplications uses it only
            // under the same flag copied into is64BitPlatform.
            if (PlatformCheck.Is64BitPlatform)
            {
                processWatcher = TypeCache.GetOrCreate<ProcessWatcher>();
            }

            // Queued so that the first refresh does not wait for a full 500 ms tick.
            Dispatcher.CurrentDispatcher.BeginInvoke(new Action(RefreshApplications), DispatcherPriority.ApplicationIdle);
        }

        public ApplicationCollection ApplicationList
        {
            get { return applicationList; }
        }

        public void RefreshApplications()
        {
            // Snapshot of what is running now; it is compared with applications to add new entries
            // and drop closed ones.
            List<ManagedApplicationInfo> currentApplications = new List<ManagedApplicationInfo>();
            try
            {
                currentApplications.AddRange(GetApplicationInfos());

                if (is64BitPlatform)
                {
                    currentApplications.AddRange(processWatcher.GetApplications());
                }

                // Contains relies on ManagedApplicationInfo's equality, so matching entries are
                // kept rather than added twice.
                foreach (ManagedApplicationInfo application in currentApplications)
                {
                    if (!applications.Contains(application))
                    {
                        applications.Add(application);
                    }
                }

                List<ManagedApplicationInfo> closedApplications = new List<ManagedApplicationInfo>();

                // Removals are collected first, because removing from applications while iterating
                // it would throw.
                foreach (ManagedApplicationInfo application in applications)
                {
                    if (!currentApplications.Contains(application))
                    {
                        closedApplications.Add(application);
                    }
                }

                foreach (ManagedApplicationInfo application in closedApplications)
                {
                    applications.Remove(application);
                }
                // Makes bound views re-read the list after it was changed in place.
                applicationList.Items.Refresh();
                applicationList.State = LoadState.Ready;
            }
            catch (Exception)
            {
                // Any failure leaves applications as far as the pass got and marks the collection
                // Error; the next tick tries again.
                applicationList.State = LoadState.Error;
            }
        }

        public List<ManagedApplicationInfo> GetApplicationInfos()
        {
            // Cleared so that InspectProcess inspects each process afresh on this pass.
            managedByProcessId.Clear();

            List<ManagedApplicationInfo> applicationInfos = new List<ManagedApplicationInfo>();
            List<int> processIds = new List<int>();

            foreach (IntPtr windowHandle in EnumerateWindowHandles())
            {
                int processId;
                NativeMethods.GetWindowThreadProcessId(windowHandle, out processId);
                // Only the first window of each process yields an entry.
                if (!processIds.Contains(processId))
                {
                    processIds.Add(processId);
                    // Name and version start empty; the platform code is one of two table values,
                    // picked by the 64-bit flag.
                    ManagedApplicationInfo applicationInfo = new ManagedApplicationInfo(string.Empty, windowHandle, processId, string.Empty, is64BitPlatform ? ConstantTable.GetInt32(9740) : ConstantTable.GetInt32(9736));
                    applicationInfos.Add(applicationInfo);
                }
            }
            return applicationInfos;
        }

        static string GetWindowTitle(IntPtr windowHandle)
        {
            // The buffer is sized as the title length plus a table constant, and GetWindowText is
            // limited to that capacity.
            StringBuilder title = new StringBuilder(NativeMethods.GetWindowTextLength(windowHandle) + ConstantTable.GetInt32(9744));
            NativeMethods.GetWindowText(windowHandle, title, title.Capacity);
            return title.ToString();
        }

        /// <summary>
        /// Enumeration callback: data is a GCHandle pointer to a List&lt;IntPtr&gt;, and returning
        /// true keeps the enumeration going.
        /// </summary>
        static bool CollectWindowHandle(IntPtr windowHandle, IntPtr data)
        {
            var handle = GCHandle.FromIntPtr(data);
            ((List<IntPtr>)handle.Target).Add(windowHandle);

            return true;
        }

        IEnumerable<IntPtr> EnumerateWindowHandles()
        {
            // Empties the shared applications list as a side effect; RefreshApplications then
            // re-adds every entry of the snapshot.
            applications.Clear();

            List<IntPtr> topLevelWindows = new List<IntPtr>();
            List<IntPtr> childWindows = new List<IntPtr>();

            // The handles let the static callback reach the lists. Freeing them in finally is fine
            // because the callbacks run only during the Enum calls.
            GCHandle topLevelHandle = GCHandle.Alloc(topLevelWindows);
            GCHandle childHandle = GCHandle.Alloc(childWindows);

            try
            {
                NativeMethods.EnumWindows(CollectWindowHandle, (IntPtr)topLevelHandle);

                foreach (IntPtr windowHandle in topLevelWindows)
                {
                    NativeMethods.EnumChildWindows(windowHandle, CollectWindowHandle, (IntPtr)childHandle);
                }
            }
            finally
            {
                topLevelHandle.Free();
                childHandle.Free();
            }

            // Union drops duplicate handles and keeps top-level windows first, so a process's
            // first top-level window is the one GetApplicationInfos records.
            return topLevelWindows.Union(childWindows);
        }

        /// <summary>
        /// Reports whether the process loads a module whose lowercased path contains one of three
        /// table strings. It sets runtimeVersion from that module's file version and sets
        /// platformCode to 1 when a path checked up to that point contains another table string.
        /// </summary>
        bool InspectProcess(IntPtr windowHandle, int processId, out string runtimeVersion, out int platformCode)
        {
            bool isManaged = false;
            runtimeVersion = null;
            // These defaults are kept when no module changes them: -1 under the 64-bit flag and -2
            // otherwise.
            platformCode = (is64BitPlatform ? -1 : -2);

            try
            {
                if (windowHandle == IntPtr.Zero)
                {
                    // A zero window handle counts as managed and is not cached.
                    return true;
                }

                // A cached process skips OpenProcess; the other two dictionaries were written at
                // the same time, so their indexers find the key.
                if (managedByProcessId.TryGetValue(processId, out isManaged))
                {
                    runtimeVersion = versionsByProcessId[processId];
                    platformCode = platformCodesByProcessId[processId];
                    return isManaged;
                }

                // The monitor's own process is recorded as not managed without being opened.
                if (processId == currentProcessId)
                {
                    isManaged = false;
                }
                else
                {
                    // Room for 1024 module handles; bufferSize is in bytes, for example 8192 with
                    // 8-byte pointers.
                    IntPtr[] modules = new IntPtr[1024];
                    uint bufferSize = (uint)(modules.Length * IntPtr.Size);
                    // Listing the modules and reading their names takes the right to read the
                    // process's memory as well as to query it.
                    IntPtr processHandle = NativeMethods.OpenProcess(NativeMethods.ProcessAccessFlags.QueryInformation | NativeMethods.ProcessAccessFlags.VirtualMemoryRead, false, processId);

                    // If the process cannot be opened, it is cached as not managed with the
                    // default values.
                    if (processHandle != IntPtr.Zero)
                    {
                        bool modulesRead;
                        uint bytesNeeded;
                        // Major version 6 and later use the Ex call with the all-modules filter;
                        // older systems use the plain call.
                        if (Environment.OSVersion.Version.Major >= 6)
                        {
                            modulesRead = NativeMethods.EnumProcessModulesEx(processHandle, modules, bufferSize, out bytesNeeded, NativeMethods.ModuleFilter.All);
                        }
                        else
                        {
                            modulesRead = NativeMethods.EnumProcessModules(processHandle, modules, bufferSize, out bytesNeeded);
                        }

                        if (modulesRead)
                        {
                            // bytesNeeded can exceed the buffer; with 8-byte pointers, 9000 bytes
                            // gives 1125 modules while only 1024 slots were filled, so the count
                            // stops at the buffer's length.
                            uint moduleCount = (uint)Math.Min((long)bytesNeeded / IntPtr.Size, modules.Length);
                            for (uint moduleIndex = 0U; moduleIndex < moduleCount; moduleIndex += 1)
                            {
                                StringBuilder moduleFileName = new StringBuilder(260);
                                NativeMethods.GetModuleFileNameEx(processHandle, modules[moduleIndex], moduleFileName, moduleFileName.Capacity);
                                // Lowercased so that the Contains checks ignore case; the same
                                // path is then passed to GetVersionInfo.
                                string modulePath = moduleFileName.ToString().ToLower();
                                if (is64BitPlatform)
                                {
                                    if (modulePath.Contains(StringTable.GetString(38880)))
                                    {
                                        platformCode = 1;
                                    }
                                }

                                if (!modulePath.Contains(StringTable.GetString(38891))
                                    && !modulePath.Contains(StringTable.GetString(38924))
                                    && !modulePath.Contains(StringTable.GetString(38967)))
                                {
                                    // Modules that match none of the three strings are skipped,
                                    // and the first match ends the loop.
                                    continue;
                                }

                                FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(modulePath);
                                // Only the file's major and minor parts go into the version
                                // string.
                                runtimeVersion = string.Format(StringTable.GetString(19144), versionInfo.FileMajorPart, versionInfo.FileMinorPart);
                                isManaged = true;
                                break;
                            }
                        }

                        // Closed whether or not the modules could be read.
                        NativeMethods.CloseHandle(processHandle);
                    }
                }

                versionsByProcessId[processId] = runtimeVersion;
                managedByProcessId[processId] = isManaged;
                platformCodesByProcessId[processId] = platformCode;
            }
            catch (Exception)
            {
                // After an exception nothing is cached, so the process is inspected again on the
                // next call.
                return isManaged;
            }
            return isManaged;
        }

        void OnRefreshTimerTick(object sender, EventArgs e)
        {
            RefreshApplications();
        }
    }
}
