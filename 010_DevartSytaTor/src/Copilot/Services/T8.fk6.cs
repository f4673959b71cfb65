/*
 * Stores the active licence number as the "ActiveLicense" string value under a per-user registry
 * key built from product info. Reads return an empty string when the key or value is missing or
 * unreadable. Writes create the key when it does not exist.
 */
namespace Devart.SytaTor.Copilot.Services
{
	using Devart.Shell;
	using Microsoft.Win32;
	using System;

	internal static class LicenseRegistry
	{
		public static string ReadActiveLicense(IProductInfo productInfo)
		{
			using (RegistryKey key = OpenKey(productInfo, writable: false))
			{
				return ReadValue(key, "ActiveLicense");
			}
		}
		
		public static void WriteActiveLicense(IProductInfo productInfo, string licenseNumber)
		{
			using (RegistryKey regKey = OpenKey(productInfo, writable: true))
			{
				WriteValue(regKey, "ActiveLicense", licenseNumber);
			}
		}

		private static RegistryKey OpenKey(IProductInfo productInfo, bool writable)
		{
			// The path sits under HKEY_CURRENT_USER and is built from the CompanyName and
			// ConfigFolderName strings, ending in AiAssistant.
			string subkey = "Software\\" + productInfo.GetString("CompanyName") + "\\" + productInfo.GetString("ConfigFolderName") + "\\AiAssistant";
			// The key is opened writable even for reads. When it is absent and only a read is
			// wanted, null is returned, and ReadValue treats null as empty.
			RegistryKey subKey = Registry.CurrentUser.OpenSubKey(subkey, writable: true);
			if (subKey == null & writable)
			{
				subKey = Registry.CurrentUser.CreateSubKey(subkey);
			}
			return subKey;
		}

		private static string ReadValue(RegistryKey key, string name)
		{
			try
			{
				if (key != null)
				{
					// A missing value yields the empty default. A non-string value fails the cast,
					// and that exception, like any other here, is caught and also yields empty.
					return (string)key.GetValue(name, string.Empty);
				}
			}
			catch (Exception)
			{
			}
			return string.Empty;
		}

		private static void WriteValue(RegistryKey key, string name, string value)
		{
			try
			{
				// Any failure is caught and dropped, so the caller gets no sign that a write did
				// not happen.
				key?.SetValue(name, value, RegistryValueKind.String);
			}
			catch (Exception)
			{
			}
		}
	}
}
