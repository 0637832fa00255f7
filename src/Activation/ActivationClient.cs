using System;

namespace Activation
{
    internal static class ActivationClient
    {
        /// <summary>
        /// Hands the typed registration key to the licence library and tells the user the
        /// outcome; the copy counts as registered only when the licence validates afterwards.
        /// </summary>
        public static bool ActivateOnline(string key)
        {
            bool registered = LicenseManager.ActivateLicense(Environment.UserName, key, key) && LicenseManager.ValidateLicense().Registered;
            AppUtilities.ShowMessage(registered ? "Thank you for registering." : "The registration key was not accepted.");
            return registered;
        }
    }
}
