namespace Activation
{
    internal static class StartupTasks
    {
        /// <summary>
        /// Runs at start, before the main window reads LicenseManager.IsRegistered: validates the
        /// licence.
        /// </summary>
        public static void Run()
        {
            LicenseManager.ValidateLicense();
        }
    }
}
