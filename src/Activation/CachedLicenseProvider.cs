/*
 * Supplies component licenses from an in-memory cache of CacheSettingsBridge records keyed by
 * Type, which callers fill with StoreLicense, while RegisterAssembly lists the assemblies to
 * search for embedded keys. The .NET licensing framework calls GetLicense. At design time it
 * writes the record's key into the license context. At run time it takes the key from the context
 * or, failing that, from licenses.licx resources read through a binder limited to listed mscorlib
 * types. Both static collections are process-wide and shared by every caller.
 */
using System;
using System.IO;
using System.Runtime;

using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.InteropServices;

namespace Activation
{
    [ComVisible(false)]
	internal class CachedLicenseProvider : LicenseProvider
	{
		/// <summary>
		/// Maps a component Type to its record; StoreLicense overwrites any earlier entry for the
		/// same Type.
		/// </summary>
		internal static Hashtable LicensesByType = new Hashtable();
		/// <summary>
		/// Assemblies are scanned in insertion order, and nothing stops one being added twice, in
		/// which case it is scanned twice.
		/// </summary>
		internal static ArrayList LoadedAssemblies = new ArrayList();

		public static void RegisterAssembly(Assembly asm)
		{
			int i = LoadedAssemblies.Add(asm);
		}

		public static void StoreLicense(Type t, CacheSettingsBridge lp) { LicensesByType[t] = lp; }
		/// <summary>
		/// Returns null when the Type has no entry.
		/// </summary>
		public static CacheSettingsBridge GetStoredLicense(Type t) { return LicensesByType[t] as CacheSettingsBridge; }

		/// <summary>
		/// Any exception inside is caught and becomes a null result, so callers see no license
		/// rather than an error.
		/// </summary>
		public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
		{
			try
			{
				CacheSettingsBridge lp = null;
				lp = LicensesByType[type] as CacheSettingsBridge;
				// A Type with no stored record gets no design-time license; otherwise a missing
				// activation code is first filled by CheckLicense, and the saved key is the app
				// key inside the designer or the activation code elsewhere.
				if (context.UsageMode == LicenseUsageMode.Designtime)
				{
                    if (lp == null) return null;
                    if (StringUtils.IsNullOrEmpty(lp.ActivationCode))
                        lp.CheckLicense();
                    string sss = lp.InDesigner ? lp.GetAppKey() : lp.ActivationCode;
				    context.SetSavedLicenseKey(type, sss);
				    return new ValidatedLicense(lp);
				}
				else
				{
					// add for dynamically created control on a form.
					string s = context.GetSavedLicenseKey(type, null);
                    if (!StringUtils.IsNullOrEmpty(s))
                        lp.ActivationCode = s;
                    else
                    {
                        // The loops do not stop at the first hit, so a later resource with a
                        // non-empty entry for the Type overrides an earlier one.
                        foreach (Assembly asm in LoadedAssemblies)
                        {
                            foreach (string rn in asm.GetManifestResourceNames())
                            {
                                // Lower-casing makes the suffix test case-insensitive, so
                                // Licenses.LICX also matches.
                                if (rn.ToLower().EndsWith("licenses.licx"))
                                {
                                    Stream sr = asm.GetManifestResourceStream(rn);
                                    if (sr != null)
                                    {
                                        IFormatter deser = new BinaryFormatter();
                                        deser.Binder = new LicenseResourceBinder();
                                        object[] os = deser.Deserialize(sr) as object[];
                                        sr.Close();
                                        if (os != null)
                                        {
                                            // The resource must deserialize to an object array
                                            // whose second element is a Hashtable from
                                            // assembly-qualified type names to key strings.
                                            Hashtable ht = (Hashtable)os[1];
                                            s = ht[type.AssemblyQualifiedName] as string;
                                            if (!StringUtils.IsNullOrEmpty(s))
                                                lp.ActivationCode = s;
                                        }
                                    }
                                }
                            }
                        }
                    }

					// Returned even when no key was found; the record then keeps the activation
					// code it already had.
					return new ValidatedLicense(lp);
				}
			}
			catch
			{
				
			}
			return null;
		}

        private sealed class LicenseResourceBinder : SerializationBinder
        {
            private static readonly string[] AllowedTypes =
            {
                "System.Object[]",
                "System.String",
                "System.String[]",
                "System.Collections.Hashtable",
                "System.Collections.Comparer",
                "System.Collections.CaseInsensitiveComparer",
                "System.Collections.CaseInsensitiveHashCodeProvider",
                "System.OrdinalComparer",
                "System.CultureAwareComparer",
                "System.Globalization.CompareInfo",
                "System.Globalization.CultureInfo"
            };

            /// <summary>
            /// A type binds only if its assembly name starts with mscorlib and its full name is in
            /// AllowedTypes; anything else throws, and GetLicense turns that into a null license.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                if (assemblyName != null && assemblyName.StartsWith("mscorlib", StringComparison.Ordinal)
                    && Array.IndexOf(AllowedTypes, typeName) >= 0)
                    return Type.GetType(typeName);
                throw new SerializationException("Unexpected type in license resource: " + typeName);
            }
        }
    }
}
