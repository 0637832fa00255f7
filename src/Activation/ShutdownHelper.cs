using System.Diagnostics;

namespace Activation
{
    /// <summary>
    /// Ends the session or powers the machine down through Windows' shutdown.exe and rundll32.exe.
    /// </summary>
    internal static class ShutdownHelper
    {
        public static void Shutdown()
        {
            Process.Start("shutdown.exe", "/s /t 0");
        }

        public static void Restart()
        {
            Process.Start("shutdown.exe", "/r /t 0");
        }

        public static void Logoff()
        {
            Process.Start("shutdown.exe", "/l");
        }

        public static void Hibernate()
        {
            Process.Start("shutdown.exe", "/h");
        }

        public static void Sleep()
        {
            Process.Start("rundll32.exe", "powrprof.dll,SetSuspendState 0,1,0");
        }

        public static void Lock()
        {
            Process.Start("rundll32.exe", "user32.dll,LockWorkStation");
        }
    }
}
