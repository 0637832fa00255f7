// Stand-in for the commercial licence library (namespace Activation), which checks licences against a licence server.
// This is a stand-in that ALWAYS refuses: there is no server to ask, no key and no trial, so nothing passes it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Activation
{
	public enum LicenseKind
	{
		Standard,
		Evaluation
	}

	public enum LicenseStatus
	{
		Unlicensed,
		Expired,
		HyperLicense
	}

	public class CacheSettingsBridge
	{
		private Dictionary<string, string> settings = new Dictionary<string, string>();

		public CacheSettingsBridge()
			: this("")
		{
		}

		public CacheSettingsBridge(string productVersionKey)
		{
			ProductVersionKey = productVersionKey;
			ValidationUrl = "";
			ActivationCode = "";
			Kind = LicenseKind.Standard;
		}

		public LicenseKind Kind { get; set; }

		public string ValidationUrl { get; set; }

		public string ProductVersionKey { get; set; }

		public string ActivationCode { get; set; }

		// Never licensed: the stand-in cannot reach a licence server.
		public LicenseStatus Status
		{
			get { return LicenseStatus.Unlicensed; }
		}

		public int RemainingDays
		{
			get { return -1; }
		}

		public int CurrentDays
		{
			get { return -1; }
		}

		public int MaxDays
		{
			get { return -1; }
		}

		public bool InDesigner
		{
			get { return false; }
		}

		// No server to ask, so the licence is never good.
		public bool CheckLicense()
		{
			return false;
		}

		public bool ValidateActivationCode()
		{
			return false;
		}

		// No trial.
		public bool IsEvaluation()
		{
			return false;
		}

		public bool GetRegSetting(string name, out string value)
		{
			if (name != null && settings.TryGetValue(name, out value))
				return true;
			value = "";
			return false;
		}

		public void SetRegSetting(string name, string value)
		{
			if (name == null)
				throw new ArgumentNullException("name");
			settings[name] = value;
		}

		// An id of this machine: its name in upper case.
		public string GetProductId()
		{
			return Environment.MachineName.ToUpperInvariant();
		}

		public string GetAppKey()
		{
			return ProductVersionKey;
		}

		public void Release()
		{
			settings.Clear();
		}
	}

	public static class StringUtils
	{
		public static bool IsNullOrEmpty(string s)
		{
			return string.IsNullOrEmpty(s);
		}
	}

	public static class CryptoHelper
	{
		private static readonly byte[] Salt = Encoding.ASCII.GetBytes("Activation.CryptoHelper.Salt");

		// AES with key and IV derived from the password; the result is Base64.
		public static string Encrypt(string text, string password)
		{
			if (password == null)
				throw new ArgumentNullException("password");
			byte[] plain = Encoding.UTF8.GetBytes(text ?? "");
			using (Rfc2898DeriveBytes derive = new Rfc2898DeriveBytes(password, Salt, 1000))
			using (Aes aes = Aes.Create())
			{
				aes.Key = derive.GetBytes(32);
				aes.IV = derive.GetBytes(16);
				using (MemoryStream output = new MemoryStream())
				{
					using (CryptoStream crypto = new CryptoStream(output, aes.CreateEncryptor(), CryptoStreamMode.Write))
					{
						crypto.Write(plain, 0, plain.Length);
						crypto.FlushFinalBlock();
					}
					return Convert.ToBase64String(output.ToArray());
				}
			}
		}
	}
}
