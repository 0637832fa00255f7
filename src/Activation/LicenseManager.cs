/*
 * Drives product registration through one shared CacheSettingsBridge held in CurrentLicense.
 * ValidateLicense, DecodeStoredKey and ActivateLicense each replace it with a fresh record set to
 * the default key and a validation URL built from the record's base URL plus the product code,
 * then call CheckLicense. BuildExpectedKey and GetStoredKey read CurrentLicense without creating
 * it, so one of those three must run first. ValidatedLicense wraps a record for the component
 * licensing framework and exposes its activation code as the key.
 */
using System;
using System.ComponentModel;
using System.Security.Cryptography;
using System.Web;
using System.Xml.Serialization;
using System.Runtime.InteropServices;
using SimpleVideoCompress;


namespace Activation
{
    internal class LicenseManager
    {
        public static CacheSettingsBridge CurrentLicense = null;
        /// <summary>
        /// Set true only by ValidateLicense on a matching key; nothing here resets it.
        /// </summary>
        public static bool IsRegistered = false;
        public static string DefaultLicenseKey = StringTable.Get(38139);
        public static string FallbackLicenseKey = StringTable.Get(38301);

        /// <summary>
        /// Checks whether the application is registered or still in evaluation.
        /// </summary>
        /// <returns></returns>
        public static LicenseValidationDetails ValidateLicense()
        {
            // Cleared first so that if construction below throws, callers see null rather than a
            // stale record.
            CurrentLicense = null;
            try
            {
                string k = DefaultLicenseKey;
                CurrentLicense = new CacheSettingsBridge();
                CurrentLicense.Kind = LicenseKind.Standard;
                string url = CurrentLicense.ValidationUrl + AppUtilities.ProductCode + StringTable.Get(37911);
                CurrentLicense.ValidationUrl = url;
                CurrentLicense.ProductVersionKey = k;
                LicenseValidationDetails ret = new LicenseValidationDetails();
                // If the first check fails, a second record built with the key is tried against
                // the URL with an extra suffix; if that also fails, the fallback key is applied as
                // activation code and validated.
                if (!CurrentLicense.CheckLicense())
                {
                    CurrentLicense = new CacheSettingsBridge(k);
                    CurrentLicense.Kind = LicenseKind.Standard;
                    CurrentLicense.ValidationUrl = url + StringTable.Get(37914);
                    string code = FallbackLicenseKey;
                    if (!CurrentLicense.CheckLicense())
                    {
                        CurrentLicense.ActivationCode = code;
                        CurrentLicense.ValidateActivationCode();
                    }
                }
                // An evaluation with negative remaining days, or whose status is not HyperLicense,
                // returns the defaults (Registered false, all days -1); only a HyperLicense
                // evaluation copies its day counts.
                if (CurrentLicense.IsEvaluation())
                {
                    if (CurrentLicense.RemainingDays < 0)
                        return ret;
                    if (CurrentLicense.Status != LicenseStatus.HyperLicense)
                    {
                        AppUtilities.ShowMessage(StringTable.Get(37925));
                        return ret;
                    }
                    ret.RemainingDays = CurrentLicense.RemainingDays;
                    ret.CurrentDays = CurrentLicense.CurrentDays;
                    ret.MaxDays = CurrentLicense.MaxDays;

                    return ret;
                }
                else if (CurrentLicense.Status == LicenseStatus.HyperLicense)
                {
                    string code;
                    // The stored setting is compared after trailing NUL characters are stripped,
                    // and only an exact match with BuildExpectedKey marks the result registered.
                    bool ret2 = CurrentLicense.GetRegSetting(StringTable.Get(37970), out code);
                    code = code.TrimEnd('\0');
                    if (code == BuildExpectedKey())
                    {
                        ret.Registered = true;
                        IsRegistered = true;
                    }
                    return ret;
                }
                else return ret;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Appends to the product id every third character from index 0, then every fifth; for
        /// ABCDEFG that gives ABCDEFG + ADG + AF = ABCDEFGADGAF. An empty id yields an empty
        /// string.
        /// </summary>
        public static string BuildExpectedKey()
        {
            string org = CurrentLicense.GetProductId();
            string o = org;
            for (int i = 0; i < org.Length; i += 3)
            {
                o += org[i];
            }
            for (int i = 0; i < org.Length; i += 5)
            {
                o += org[i];
            }
            return o;
        }

        /// <summary>
        /// Returns the product id encrypted with a string-table key when the default check passes,
        /// otherwise an empty string.
        /// </summary>
        public static string DecodeStoredKey()
        {
            CurrentLicense = null;
            try
            {
                string k = DefaultLicenseKey;
                CurrentLicense = new CacheSettingsBridge();
                CurrentLicense.Kind = LicenseKind.Standard;
                CurrentLicense.ValidationUrl = CurrentLicense.ValidationUrl + AppUtilities.ProductCode + StringTable.Get(37911);
                CurrentLicense.ProductVersionKey = k;
                if (CurrentLicense.CheckLicense())
                {
                    string org = CurrentLicense.GetProductId();
                    string guid = CryptoHelper.Encrypt(org, StringTable.Get(37981));
                    return guid;
                }
                else return string.Empty; 
            }
            finally
            {
            }
        }


        /// <summary>
        /// A license that already passes returns true and stores nothing. Otherwise RegKey is
        /// applied, and only if the record then reports HyperLicense are the password and company
        /// name saved and the code validated; that validation's result does not change the true
        /// return.
        /// </summary>
        public static bool ActivateLicense(string ForCompanyName, string RegKey, string Password)
        {
            CurrentLicense = null;
            try
            {
                string k = DefaultLicenseKey;
                CurrentLicense = new CacheSettingsBridge();
                CurrentLicense.Kind = LicenseKind.Standard;
                CurrentLicense.ValidationUrl = CurrentLicense.ValidationUrl + AppUtilities.ProductCode + StringTable.Get(37911);
                CurrentLicense.ProductVersionKey = k;
                if (!CurrentLicense.CheckLicense())
                {
                    CurrentLicense.ActivationCode = RegKey;
                    if (CurrentLicense.Status == LicenseStatus.HyperLicense)
                    {
                        CurrentLicense.SetRegSetting(StringTable.Get(37970), Password);
                        CurrentLicense.SetRegSetting(StringTable.Get(38060), ForCompanyName);
                        bool ret = CurrentLicense.ValidateActivationCode();
                        return true;
                    }
                    return false;
                }
                else return true;
            }
            finally
            {
            }
        }

         /// <summary>
         /// Reads the company name that ActivateLicense saved, returning an empty string when it is
         /// absent or empty.
         /// </summary>
         public static string GetStoredKey()
         {
             string val;
             bool found = CurrentLicense.GetRegSetting(StringTable.Get(38060), out val);
             if (!string.IsNullOrEmpty(val))
                 return val;
             else return string.Empty;
         }

         public static void Initialize()
         {
         }
     }

     internal class LicenseException : Exception
     {
         internal LicenseException(string message) : base(message) { }
     }

     [ComVisible(false)]
     internal class ValidatedLicense : License
     {
         CacheSettingsBridge lp;
         /// <summary>
         /// The record is held by reference, so LicenseKey reflects later changes to its activation
         /// code.
         /// </summary>
         public ValidatedLicense(CacheSettingsBridge lp)
         {
             this.lp = lp;
         }
         public override string LicenseKey
         {
             get { return lp.ActivationCode; }
         }

         /// <summary>
         /// Releases the wrapped record, which GetLicense takes from the shared cache, so other
         /// holders of that record are affected.
         /// </summary>
         public override void Dispose()
         {
             lp.Release();
         }

         public CacheSettingsBridge BackingRecord
         {
             get { return lp; }
         }
     }
}
