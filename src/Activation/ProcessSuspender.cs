using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace Activation
{
    /// <summary>
    /// Pauses and continues a whole process by its id: with NtSuspendProcess/NtResumeProcess on
    /// Windows, and with the signals SIGSTOP/SIGCONT on Linux (Mono).
    /// </summary>
    internal static class ProcessSuspender
    {
        private const int SIGCONT = 18;
        private const int SIGSTOP = 19;

        [DllImport("libc", SetLastError = true)]
        private static extern int kill(int pid, int sig);

        [DllImport("ntdll.dll")]
        private static extern int NtSuspendProcess(IntPtr processHandle);

        [DllImport("ntdll.dll")]
        private static extern int NtResumeProcess(IntPtr processHandle);

        private static bool IsUnix
        {
            get { return Environment.OSVersion.Platform == PlatformID.Unix || Environment.OSVersion.Platform == PlatformID.MacOSX; }
        }

        public static void SuspendProcess(int pid)
        {
            if (IsUnix)
                kill(pid, SIGSTOP);
            else
                NtSuspendProcess(Process.GetProcessById(pid).Handle);
        }

        public static void ResumeProcess(int pid)
        {
            if (IsUnix)
                kill(pid, SIGCONT);
            else
                NtResumeProcess(Process.GetProcessById(pid).Handle);
        }
    }
}
