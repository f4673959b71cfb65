/*
 * Checks and reads signed licence files. ValidateLicense decrypts an embedded public key on its
 * first use, splits a licence buffer into a length-prefixed signature and a payload, and passes
 * both to LicenseGuard.VerifySignature. LoadSettings reads the same layout but skips the signature
 * check. It splits the UTF-16 payload into key/value pairs and stores each known key's value in a
 * settingNN field, with indices taken from a key table it builds once. Both methods return false
 * instead of throwing on any failure, so a caller calls ValidateLicense before trusting the fields
 * LoadSettings fills.
 */
using System;
using System.Reflection;
using System.Resources;
using System.ComponentModel;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Text;
using System.Security.Cryptography;
using System.Runtime.CompilerServices;

namespace Licensing
{
	partial class LicenseGuard: LicenseProvider
	{
		internal partial class LicenseDecoder
		{
			// The settings a licence sets, by the index of their key in settingKeyIds. The keys'
			// names are hidden strings, so the settings keep their index names.
			internal bool setting00;
			internal bool setting01;
			internal string setting02;
			internal string setting03;
			internal bool setting04;
			internal bool setting05;
			internal bool setting06;
			internal bool setting07;
			internal bool setting08;
			internal bool setting09;
			internal bool setting10;
			internal bool setting11;
			internal bool setting12;
			internal bool setting13;
			internal bool setting14;
			internal string setting15;
			internal bool setting16;
			internal bool setting17;
			internal bool setting18;
			internal bool setting19;
			internal string setting20;
			internal bool setting21;
			internal int setting22;
			internal string setting23;
			internal int setting24;
			internal int setting25;
			internal bool setting26;
			internal bool setting27;
			internal int setting28;
			internal bool setting29;
			internal DateTime setting30;
			internal bool setting31;
			internal int setting32;
			internal bool setting33;
			internal int setting34;
			internal bool setting35;
			internal int setting36;
			internal bool setting37;
			internal int setting38;
			internal bool setting39;
			internal bool setting40;
			internal bool setting41;
			internal bool setting42;
			internal bool setting43;
			internal bool setting44;
			internal bool setting45;
			internal bool setting46;
			internal bool setting47;
			internal bool setting48;
			internal bool setting49;
			internal bool setting50;
			internal bool setting51;
			internal bool setting52;
			internal bool setting53;
			internal bool setting54;
			internal bool setting55;
			internal string setting56;
			internal string setting57;
			internal string setting58;
			internal string setting59;
			internal string setting60;
			internal string setting61;
			internal string setting62;
			internal string setting63;
			internal string setting64;
			internal string setting65;
			internal string setting66;
			internal bool setting67;
			internal int setting68;
			internal string setting69;
			internal string setting70;

			// The policy the expiry checks and the heartbeat read.
			internal bool cleanup;
			internal bool cycle;
			internal bool slave;
			internal bool blockOnExpiry;
			internal bool showMessage;
			internal string description;
			internal bool showExpiredMessage;
			internal string expiredMessage;
			internal int maxRuns;
			internal bool showRunsMessage;
			internal string runsMessage;
			internal DateTime expiryDate;
			internal bool showDateMessage;
			internal string dateMessage;
			internal int maxDays;
			internal bool showDaysMessage;
			internal string daysMessage;

			/// <summary>
			/// Both collections are emptied at the start of every LoadSettings call, so they hold
			/// only the last licence read; extraProperties gets its entries from the pairs packed
			/// under key index 71.
			/// </summary>
			private readonly ArrayList settingList = new ArrayList();
			private readonly Hashtable extraProperties = new Hashtable();

			/// <summary>
			/// The public key that signs licences, read once by ValidateLicense.
			/// </summary>
			private static LicenseData verificationKey;

			/// <summary>
			/// The table of key names to indices that LoadSettings builds on its first call.
			/// </summary>
			private static class SettingKeys
			{
				/// <summary>
				/// Stays null until LoadSettings has built the whole table, so a build that throws
				/// partway leaves it null and the next call builds it again.
				/// </summary>
				internal static Dictionary<string, int> Lookup;
			}

			/// <summary>
			/// Holds 72 ids, and position k in this array is the case number in LoadSettings: 0 to
			/// 70 fill setting00 to setting70 and 71 fills extraProperties.
			/// </summary>
			private static readonly int[] settingKeyIds = new int[] {
				6682, 6726, 6760, 6802, 6830, 6850, 6872, 6894, 6920, 6948, 6958, 6968,
				6980, 6988, 7012, 7038, 7064, 7074, 7096, 7124, 7144, 7174, 7208, 7242,
				7266, 7310, 7342, 7380, 7412, 7456, 7488, 7532, 7556, 7592, 7610, 7640,
				7664, 7700, 7722, 7756, 7772, 7820, 7874, 7900, 7934, 7982, 8008, 8034,
				8072, 8118, 8154, 8184, 8208, 8248, 8288, 8332, 8364, 8402, 8440, 8490,
				8548, 8596, 8638, 8674, 8726, 8782, 8834, 8878, 8908, 8952, 8996, 9022
			};

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static bool ValidateLicense(byte[] c)
			{
				try
				{
					try
					{
						// The key is loaded once per process. If loading throws before
						// verificationKey is assigned, it stays null and the next call tries
						// again.
						if (verificationKey == null)
						{
							// Reads the manifest resource named by a hidden string from the
							// assembly that holds a type found through HandleResolver. A missing
							// resource makes the reader constructor throw, and the empty catch
							// below absorbs that.
							BinaryReader keyReader = new BinaryReader(System.Type.GetTypeFromHandle(HandleResolver.ResolveTypeHandle(33554593)).Assembly.GetManifestResourceStream(FeatureFlags.GetString(6606)));
							keyReader.BaseStream.Position = 0;

							byte[] encryptedKey = keyReader.ReadBytes((int)keyReader.BaseStream.Length);
							// placeholder key and IV; the real values are supplied at build time
							byte[] key = new byte[32];
							byte[] iv = new byte[16];
							// The key blob is decrypted in CBC mode with the key and IV above. The
							// plain bytes are a sequence of length-prefixed blocks that ReadBlock
							// walks in order.
							SymmetricAlgorithm cipher = FeatureFlags.CreateCipher();
							cipher.Mode = CipherMode.CBC;
							ICryptoTransform decryptor = cipher.CreateDecryptor(key, iv);
							MemoryStream output = new MemoryStream();
							CryptoStream cryptoStream = new CryptoStream(output, decryptor, CryptoStreamMode.Write);
							cryptoStream.Write(encryptedKey, 0, encryptedKey.Length);
							// CryptoStream holds back the last block until the final flush, so
							// without this call ToArray would miss the tail of the key.
							cryptoStream.FlushFinalBlock();
							byte[] decrypted = output.ToArray();
							output.Close();
							cryptoStream.Close();
							keyReader.Close();
							verificationKey = new LicenseData(1024);
							int offset = 0;
							// The blocks must be read in this order because each ReadBlock call
							// moves the shared offset.
							verificationKey.Modulus = new LicenseField(ReadBlock(ref offset, decrypted));
							verificationKey.Exponent = new LicenseField(ReadBlock(ref offset, decrypted));
							// PrimeP to PrivateExponent are read only when more than one byte is left
							// after the first two, so a short key holds just Modulus and
							// Exponent.
							if (offset < decrypted.Length -1)
							{
								verificationKey.PrimeP = new LicenseField(ReadBlock(ref offset, decrypted));
								verificationKey.PrimeQ = new LicenseField(ReadBlock(ref offset, decrypted));
								verificationKey.ExponentP = new LicenseField(ReadBlock(ref offset, decrypted));
								verificationKey.ExponentQ = new LicenseField(ReadBlock(ref offset, decrypted));
								verificationKey.Coefficient = new LicenseField(ReadBlock(ref offset, decrypted));
								verificationKey.PrivateExponent = new LicenseField(ReadBlock(ref offset, decrypted));
							}
							
						}
					}
					catch 
					{
					}
					// This check comes after key loading, so a null licence still triggers the
					// one-time key load.
					if (null == c)
					{
						return false;
					}
					MemoryStream licenseStream = new MemoryStream(c);
					BinaryReader licenseReader = new BinaryReader(licenseStream);
					licenseStream.Position = 0;
					// The buffer starts with an Int32 signature length. For a 200-byte buffer
					// starting with 128, the signature is bytes 4 to 131 and the payload is the
					// other 200 - 4 - 128 = 68 bytes. A negative prefix makes ReadBytes throw, and
					// the outer catch returns false.
					byte[] signature = licenseReader.ReadBytes(licenseReader.ReadInt32());
					byte[] payload = licenseReader.ReadBytes((int)(licenseStream.Length - 4 - signature.Length));
					licenseReader.Close();
					// If key loading failed, verificationKey can still be null here and is passed
					// to VerifySignature as it is. Any exception from that call becomes false.
					if (LicenseGuard.VerifySignature(verificationKey, payload, signature))
					{
						return true;
					}
					return false;
				}
				catch
				{
					return false;
				}
			}

			/// <summary>
			/// Fills the settingNN fields from a licence and returns true only if at least one key
			/// that sets found was read. Fields whose keys are absent keep the values from earlier
			/// calls, because only the two collections are cleared.
			/// </summary>
			internal bool LoadSettings(byte[] c)
			{
				try
				{
					MemoryStream stream = new MemoryStream(c);
					BinaryReader reader = new BinaryReader(stream);
					stream.Position = 0;
					byte []signature = reader.ReadBytes(reader.ReadInt32());
					// The same signature-length layout as in ValidateLicense. The signature is
					// skipped, not checked.
					byte []payload = reader.ReadBytes((int)(stream.Length - 4 - signature.Length));
					reader.Close();
					// Encoding.Unicode decodes the payload as UTF-16 little-endian.
					string text = Encoding.Unicode.GetString(payload, 0, payload.Length);
					settingList.Clear();
					extraProperties.Clear();
					// The text alternates key and value. "a|b|c" gives three parts and one pair,
					// and the unpaired trailing part is ignored.
					string[] parts = text.Split(new char[] { '|'}); 
					bool found = false;
					if (SettingKeys.Lookup == null)
					{
						Dictionary<string, int> lookup = new Dictionary<string, int>(settingKeyIds.Length);
						for (int k = 0; k < settingKeyIds.Length; k++)
						{
							// Dictionary.Add throws if two ids give the same name. The catch then
							// makes this call return false and leaves Lookup null.
							lookup.Add(FeatureFlags.GetString(settingKeyIds[k]), k);
						}
						SettingKeys.Lookup = lookup;
					}
					for (int i = 0; i < parts.Length / 2; i++)
					{
						string key = parts[i * 2];
						int index;
						// Unknown keys are skipped without failing the load, so a licence can
						// carry keys this table lacks.
						if (key == null || !SettingKeys.Lookup.TryGetValue(key, out index))
						{
							continue;
						}
						string value = parts[i * 2 + 1];
						switch(index)
						{
							case 0:
								{
									setting00 = ParseBoolFlag(value);
									found = true;
									break;
								}
							case 1:
								{
									setting01 = ParseBoolFlag(value);
									found = true;
									break;
								}
							case 2:
								{
									setting02 = DecodeBase64(value);
									found = true;
									break;
								}
							case 3:
								{
									setting03 = DecodeBase64(value);
									found = true;
									break;
								}
							case 4:
								{
									setting04 = ParseBoolFlag(value);
									found = true;
									break;
								}
							case 5:
								{
									setting05 = ParseBoolFlag(value);
									found = true;
									break;
								}
							case 6:
								{
									setting06 = ParseBoolFlag(value);
									found = true;
									break;
								}
							case 7:
								{
									setting07 = ParseBoolFlag(value);
									found = true;
									break;
								}
							case 8:
								{
									setting08 = ParseBoolFlag(value);
									found = true;
									break;
								}
							case 9:
								{
									// Keys 9 to 12, 16, 45, 46, and 59 to 68 set their field but
									// not found, so a licence holding only those keys makes
									// LoadSettings return false even though the fields have
									// changed.
									setting09 = ParseBoolFlag(value);
									break;
								}
							case 10:
								{
									setting10 = ParseBoolFlag(value);
									break;
								}
							case 11:
								{
									setting11 = ParseBoolFlag(value);
									break;
								}
							case 12:
								{
									setting12 = ParseBoolFlag(value);
									break;
								}
							case 13:
								{
									setting13 = ParseBoolFlag(value);
									found = true;
									break;
								}
							case 14:
								{
									setting14 = ParseBoolFlag(value);
									found = true;
									break;
								}
							case 15:
								{
									setting15 = DecodeBase64(value);
									found = true;
									break;
								}
							case 16:
								{
									setting16 = ParseBoolFlag(value);
									break;
								}
							case 17:
								{
									setting17 = ParseBoolFlag(value);
									found = true;
									break;
								}
							case 18:
								{
									setting18 = ParseBoolFlag(value);
									found = true;
									break;
								}
							case 19:
								{
									setting19 = ParseBoolFlag(value);
									found = true;
									break;
								}
							case 20:
								{
									setting20 = DecodeBase64(value);
									found = true;
									break;
								}
							case 21:
								{
									setting21 = ParseBoolFlag(value);
									found = true;
									break;
								}
							case 22:
								{
									// Convert.ToInt32 throws on non-numeric text, which ends the
									// whole load with false. A null value gives 0.
									setting22 = ParseIntValue(value);
									found = true;
									break;
								}
							case 23:
								{
									setting23 = DecodeBase64(value);
									found = true;
									break;
								}
							case 24:
								{
									setting24 = ParseIntValue(value);
									found = true;
									break;
								}
							case 25:
								{
									setting25 = ParseIntValue(value);
									found = true;
									break;
								}
							case 26:
								{
									setting26 = ParseBoolFlag(value);
									found = true;
									break;
								}
							case 27:
								{
									setting27 = ParseBoolFlag(value);
									found = true;
									break;
								}
							case 28:
								{
									setting28 = ParseIntValue(value);
									found = true;
									break;
								}
							case 29:
								{
									setting29 = ParseBoolFlag(value);
									found = true;
									break;
								}
							case 30:
								{
									// A bad date string fails the same way as a bad number, if
									// ParseTimestamp throws on it.
									setting30 = ParseExtendedValue(value);
									found = true;
									break;
								}
							case 31:
								{
									setting31 = ParseBoolFlag(value);
									found = true;
									break;
								}
							case 32:
								{
									setting32 = ParseIntValue(value);
									found = true;
									break;
								}
							case 33:
								{
									setting33 = ParseBoolFlag(value);
									found = true;
									break;
								}
							case 34:
								{
									setting34 = ParseIntValue(value);
									found = true;
									break;
								}
							case 35:
								{
									setting35 = ParseBoolFlag(value);
									found = true;
									break;
								}
							case 36:
								{
									setting36 = ParseIntValue(value);
									found = true;
									break;
								}
							case 37:
								{
									setting37 = ParseBoolFlag(value);
									found = true;
									break;
								}
							case 38:
								{
									setting38 = ParseIntValue(value);
									found = true;
									break;
								}
							case 39:
								{
									setting39 = ParseBoolFlag(value);
									found = true;
									break;
								}
							case 40:
								{
									setting40 = ParseBoolFlag(value);
									found = true;
									break;
								}
							case 41:
								{
									setting41 = ParseBoolFlag(value);
									found = true;
									break;
								}
							case 42:
								{
									setting42 = ParseBoolFlag(value);
									found = true;
									break;
								}
							case 43:
								{
									setting43 = ParseBoolFlag(value);
									found = true;
									break;
								}
							case 44:
								{
									setting44 = ParseBoolFlag(value);
									found = true;
									break;
								}
							case 45:
								{
									setting45 = ParseBoolFlag(value);
									break;
								}
							case 46:
								{
									setting46 = ParseBoolFlag(value);
									break;
								}
							case 47:
								{
									setting47 = ParseBoolFlag(value);
									found = true;
									found = true;
									break;
								}
							case 48:
								{
									setting48 = ParseBoolFlag(value);
									found = true;
									break;
								}
							case 49:
								{
									setting49 = ParseBoolFlag(value);
									found = true;
									break;
								}
							case 50:
								{
									setting50 = ParseBoolFlag(value);
									found = true;
									break;
								}
							case 51:
								{
									setting51 = ParseBoolFlag(value);
									found = true;
									break;
								}
							case 52:
								{
									setting52 = ParseBoolFlag(value);
									found = true;
									break;
								}
							case 53:
								{
									setting53 = ParseBoolFlag(value);
									found = true;
									break;
								}
							case 54:
								{
									setting54 = ParseBoolFlag(value);
									found = true;
									break;
								}
							case 55:
								{
									setting55 = ParseBoolFlag(value);
									found = true;
									break;
								}
							case 56:
								{
									setting56 = DecodeBase64(value);
									found = true;
									break;
								}
							case 57:
								{
									setting57 = DecodeBase64(value);
									found = true;
									break;
								}
							case 58:
								{
									setting58 = DecodeBase64(value);
									found = true;
									break;
								}
							case 59:
								{
									setting59 = DecodeBase64(value);
									break;
								}
							case 60:
								{
									setting60 = DecodeBase64(value);
									break;
								}
							case 61:
								{
									setting61 = DecodeBase64(value);
									break;
								}
							case 62:
								{
									setting62 = DecodeBase64(value);
									break;
								}
							case 63:
								{
									setting63 = DecodeBase64(value);
									break;
								}
							case 64:
								{
									setting64 = DecodeBase64(value);
									break;
								}
							case 65:
								{
									setting65 = DecodeBase64(value);
									break;
								}
							case 66:
								{
									setting66 = DecodeBase64(value);
									break;
								}
							case 67:
								{
									setting67 = ParseBoolFlag(value);
									break;
								}
							case 68:
								{
									setting68 = ParseIntValue(value);
									break;
								}
							case 69:
								{
									setting69 = DecodeBase64(value);
									found = true;
									break;
								}
							case 70:
								{
									setting70 = DecodeBase64(value);
									found = true;
									break;
								}
							case 71:
								{
									// found is set before decoding, but a failed decode or split
									// still ends in the catch and returns false.
									found = true;
									string properties = DecodeBase64(value);
									string[] pairs = properties.Split(new char[] { '|'});
									// The decoded text is split on '|' into pairs as before, and
									// an odd trailing part is dropped. In each key and value, one
									// hidden string is replaced by another before storing.
									for (int j = 0; j < pairs.Length / 2; j++)
									{
										// Hashtable.Add throws on a repeated key, so a duplicate
										// extra property makes the whole call return false.
										extraProperties.Add((object)pairs[j * 2].Replace(FeatureFlags.GetString(9052), FeatureFlags.GetString(4064)), (object)pairs[j * 2 + 1].Replace(FeatureFlags.GetString(9052), FeatureFlags.GetString(4064)));
									}
									break;
								}
						}
					}
					// These adjustments run after all pairs are read, so the order of keys in the
					// licence cannot undo them.
					if (found)
					{
						// Any of settings 27, 29, 31, 33, 35 or 37 being true forces setting39
						// off, even if the licence set it to true.
						if (setting27 || setting29 || setting31 || setting33 || setting35 || setting37)
						{
							setting39 = false;
						}
						// When setting04 is true, setting02 is replaced by setting03's value,
						// which can be null if key 3 was never read.
						if (setting04)
						{
							setting02 = setting03;
						}
						return true;
					}
					return false;
				}
				catch
				{
					return false;
				}
			}
			
			/// <summary>
			/// Returns true only on an exact, case-sensitive match with one hidden string. Any
			/// other text, including null, gives false.
			/// </summary>
			internal bool ParseBoolFlag(string c) {
				if (c == FeatureFlags.GetString(296))
				{
					return true;
				}
				return false;
			}
			
			/// <summary>
			/// Used by LoadSettings, where a thrown FormatException or OverflowException is caught
			/// and turned into false.
			/// </summary>
			internal int ParseIntValue(string c) {
				return Convert.ToInt32(c);
			}

			/// <summary>
			/// A date in the licence's timestamp form (see ParseTimestamp).
			/// </summary>
			internal DateTime ParseExtendedValue(string c) {
				return ParseTimestamp(c);
			}

			/// <summary>
			/// Reads a block stored as a 4-byte little-endian length and that many bytes, and moves
			/// offset past it.
			/// </summary>
			internal static byte[] ReadBlock(ref int offset, byte[] data) {
				// For data 03 00 00 00 AA BB CC and offset 0, length is 3, the block is AA BB CC,
				// and offset ends at 7.
				int length = BitConverter.ToInt32(data, offset);
				offset += 4;
				// A negative length throws here, and a length past the end of data makes
				// Array.Copy throw. In ValidateLicense both are absorbed by its key-loading catch.
				byte[] block = new byte[length];
				Array.Copy(data, offset, block, 0, length);
				offset += length;
				return block;
			}
		}
	}
}
