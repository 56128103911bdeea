/*
 * Answers two platform questions with static helpers: whether the pointer size equals a table
 * constant, and whether a given process handle runs under WOW64 on qualifying Windows versions.
 */
using System;
using System.Runtime.CompilerServices;

namespace App.Midi
{
    internal class PlatformCheck
    {
        public static readonly bool Is64BitPlatform = IntPtr.Size == ConstantTable.GetInt32(9860);

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsWow64(IntPtr processHandle)
        {
            if (Environment.OSVersion.Version.Major == ConstantTable.GetInt32(9840)
                && Environment.OSVersion.Version.Minor >= ConstantTable.GetInt32(9844)
                || Environment.OSVersion.Version.Major >= ConstantTable.GetInt32(9848))
            {
                if (!NativeMethods.IsWow64Process(processHandle, out bool isWow64Process))
                {
                    // When IsWow64Process fails, a fixed table value decides the result instead of
                    // the unset out value.
                    return ConstantTable.GetInt32(9852) != 0;
                }

                return isWow64Process;
            }

            return ConstantTable.GetInt32(9856) != 0;
        }
    }
}
