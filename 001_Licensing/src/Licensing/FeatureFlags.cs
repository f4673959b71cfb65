using System;
using System.Globalization;
using System.Security.Cryptography;

namespace Licensing
{
	/// <summary>
	/// The licence engine's string table, build flags and crypto factories. The string table is
	/// not part of this build: GetString gives the id's own text, so no hidden string is decoded.
	/// </summary>
	internal static class FeatureFlags
	{
		/// <summary>
		/// Returns the text form of the id (for example "6606"). The table that maps ids to text is
		/// kept encrypted in the maker's build and is not decoded here.
		/// </summary>
		internal static string GetString(int id)
		{
			return id.ToString(CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// No build flag is compiled in, so every flag is off.
		/// </summary>
		internal static bool IsEnabled(int flag)
		{
			return false;
		}

		/// <summary>
		/// The cipher for the licence blobs: AES, whose 32-byte keys and 16-byte IVs the callers pass.
		/// </summary>
		internal static SymmetricAlgorithm CreateCipher()
		{
			return Aes.Create();
		}

		/// <summary>
		/// The 16-byte MD5 digest that LicenseData.VerifyDigest matches against its DigestInfo header.
		/// </summary>
		internal static byte[] ComputeDigest(byte[] data)
		{
			using (MD5 md5 = MD5.Create())
			{
				return md5.ComputeHash(data);
			}
		}
	}
}
