/*
 * Enforces a licence in two ways: an RSA key type that loads its numbers from XML or from
 * parameters and checks padded signature blocks with raw modular exponentiation, and three
 * timer-driven trial checks on run count, last run date and days used. LicenseField holds the big
 * numbers as little-endian 32-bit words and does its arithmetic through BigInteger. Each checker's
 * callback takes the shared SyncLock, updates its TrialCounters, saves them with SaveCounters, and
 * once its limit is passed counts one attempt in Stats. When the attempt rule is met, it marks the
 * current session Blocked or Expired and writes that state back to its key source. It then stops
 * its own timer, may show a message with MessageTokens filled in, shuts the session manager down
 * and, with cleanup set, ends the process with exit code 1.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Numerics;
using System.Security.Cryptography;
using System.Threading;
using System.Xml;
using Licensing.Sources;

namespace Licensing
{
	internal partial class LicenseGuard : LicenseProvider
	{
		private partial class ExitTimerHandler
		{
			public ExitTimerHandler()
			{
			}

			/// <summary>
			/// Timer callback that ends the process independently of the checkers. It shuts the
			/// session manager down, then terminates with exit code 1 and swallows any failure so
			/// nothing escapes onto the timer thread.
			/// </summary>
			internal void OnExitTimer(object state)
			{
				// Disposing first keeps the periodic timer from calling back again while shutdown
				// runs.
				ExitTimer.Dispose();
				LicenseSession.Manager.Shutdown();
				try
				{
					TerminateProcess(GetCurrentProcess(), 1);
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// The attribute names LicenseGuard as the provider that the .NET LicenseManager consults
		/// when this type is validated.
		/// </summary>
		[LicenseProvider(typeof(LicenseGuard))]
		private class LicensedComponent
		{
			public LicensedComponent()
			{
			}
		}

		/// <summary>
		/// A License that carries a key string and the object it was issued for; Context lets
		/// callers attach extra data to it.
		/// </summary>
		internal class PendingLicense : License
		{
			private object owner;

			private string key;

			internal object Context;

			public override string LicenseKey
			{
				get
				{
					return key;
				}
			}

			public PendingLicense(object instance, string licenseKey)
			{
				owner = instance;
				key = licenseKey;
			}

			/// <summary>
			/// Holds no resources, so there is nothing to release.
			/// </summary>
			public override void Dispose()
			{
			}
		}

		/// <summary>
		/// An RSA implementation over LicenseField numbers. Its encrypt and decrypt methods are raw
		/// exponentiations that add no padding, and signature checks unpack the block by hand.
		/// </summary>
		internal class LicenseData : RSA
		{
			private const int BlockTypeOne = 1;

			private const int BlockTypeTwo = 2;

			/// <summary>
			/// Length of the modulus in bytes. Every block passed in or returned must be exactly
			/// this long; the default is 256, which reports as 2048 bits.
			/// </summary>
			internal int KeySizeBytes;

			internal LicenseField Modulus;

			internal LicenseField Exponent;

			internal LicenseField PrimeP;

			internal LicenseField PrimeQ;

			internal LicenseField ExponentP;

			internal LicenseField ExponentQ;

			internal LicenseField Coefficient;

			internal LicenseField PrivateExponent;

			/// <summary>
			/// The 18 bytes that must follow the zero separator of a verified block, just before
			/// the 16-byte digest.
			/// </summary>
			internal static byte[] DigestInfoHeader;

			static LicenseData()
			{
				DigestInfoHeader = new byte[] { 48, 32, 48, 12, 6, 8, 42, 134, 72, 134, 247, 13, 2, 0, 5, 0, 4, 16 };
			}

			public LicenseData()
			{
				KeySizeBytes = 256;
			}

			/// <summary>
			/// Takes bits: 1024 gives 128 bytes, and integer division drops any remainder below a
			/// whole byte.
			/// </summary>
			public LicenseData(int keySize)
			{
				KeySizeBytes = keySize / 8;
			}

			/// <summary>
			/// Loads key numbers from XML elements whose text is base64 big-endian. Names match
			/// case-insensitively, and elements missing from the input leave their field null.
			/// </summary>
			public override void FromXmlString(string xmlString)
			{
				StringReader stringReader = new StringReader(xmlString);
				XmlTextReader xmlTextReader = new XmlTextReader(stringReader);
				// With DTDs prohibited, input that carries one throws instead of being processed.
				xmlTextReader.DtdProcessing = DtdProcessing.Prohibit;
				PrivateExponent = null;
				// Cleared first so a second load never keeps numbers from an earlier key.
				Coefficient = ExponentQ = ExponentP = PrimeQ = PrimeP = Exponent = Modulus = null;
				while (true)
				{
					// MoveToContent skips whitespace, comments and processing instructions; None
					// means the input has ended.
					XmlNodeType xmlNodeType = xmlTextReader.MoveToContent();
					switch (xmlNodeType)
					{
					case XmlNodeType.None:
						return;
					case XmlNodeType.Element:
					{
						string name = xmlTextReader.Name;
						// A matching element has its text read and stored. The reader then sits on
						// its end tag, which the next pass meets as EndElement.
						if (ReadXmlValue(xmlTextReader, name, FeatureFlags.GetString(9088), ref Modulus))
						{
							continue;
						}
						if (ReadXmlValue(xmlTextReader, name, FeatureFlags.GetString(9106), ref Exponent))
						{
							continue;
						}
						if (ReadXmlValue(xmlTextReader, name, FeatureFlags.GetString(9126), ref PrimeP))
						{
							continue;
						}
						if (ReadXmlValue(xmlTextReader, name, FeatureFlags.GetString(9132), ref PrimeQ))
						{
							continue;
						}
						if (ReadXmlValue(xmlTextReader, name, FeatureFlags.GetString(9138), ref ExponentP))
						{
							continue;
						}
						if (ReadXmlValue(xmlTextReader, name, FeatureFlags.GetString(9146), ref ExponentQ))
						{
							continue;
						}
						if (ReadXmlValue(xmlTextReader, name, FeatureFlags.GetString(9154), ref Coefficient))
						{
							continue;
						}
						if (ReadXmlValue(xmlTextReader, name, FeatureFlags.GetString(3992), ref PrivateExponent))
						{
							continue;
						}
						// Unknown elements have their text consumed; ReadString stops at the first
						// markup, so a wrapping root leaves the reader on its first child for the
						// loop to visit.
						xmlTextReader.ReadString();
						continue;
					}
					case XmlNodeType.EndElement:
						break;
					default:
						// Any other node type, such as bare text, rejects the whole input.
						throw new ArgumentException();
					}
					xmlTextReader.ReadEndElement();
				}
			}

			/// <summary>
			/// Modulus and exponent are always wrapped; private parts only when present.
			/// Public-only parameters therefore leave PrivateExponent null, which
			/// DecryptWithPrivateKey checks for.
			/// </summary>
			public override void ImportParameters(RSAParameters parameters)
			{
				Modulus = new LicenseField(parameters.Modulus);
				Exponent = new LicenseField(parameters.Exponent);
				PrimeP = ((!ReferenceEquals(parameters.P, null)) ? new LicenseField(parameters.P) : null);
				PrimeQ = ((!ReferenceEquals(parameters.Q, null)) ? new LicenseField(parameters.Q) : null);
				ExponentP = ((!ReferenceEquals(parameters.DP, null)) ? new LicenseField(parameters.DP) : null);
				ExponentQ = ((!ReferenceEquals(parameters.DQ, null)) ? new LicenseField(parameters.DQ) : null);
				Coefficient = ((!ReferenceEquals(parameters.InverseQ, null)) ? new LicenseField(parameters.InverseQ) : null);
				PrivateExponent = ((!ReferenceEquals(parameters.D, null)) ? new LicenseField(parameters.D) : null);
			}

			/// <summary>
			/// Values come back big-endian with leading zeros dropped, so they can be shorter than
			/// KeySizeBytes. Private parts are read only when requested.
			/// </summary>
			public override RSAParameters ExportParameters(bool includePrivateParameters)
			{
				RSAParameters result = default(RSAParameters);
				result.Modulus = Modulus.GetBytes();
				result.Exponent = Exponent.GetBytes();
				if (includePrivateParameters)
				{
					result.P = PrimeP.GetBytes();
					result.Q = PrimeQ.GetBytes();
					result.DP = ExponentP.GetBytes();
					result.DQ = ExponentQ.GetBytes();
					result.InverseQ = Coefficient.GetBytes();
					result.D = PrivateExponent.GetBytes();
				}
				return result;
			}

			/// <summary>
			/// Computes data^Exponent mod Modulus on a full-width block and returns a full-width
			/// block, with no padding added or removed.
			/// </summary>
			public byte[] EncryptWithPublicKey(byte[] data)
			{
				if (data.Length != KeySizeBytes)
				{
					throw new ArgumentException(FeatureFlags.GetString(9174));
				}
				if (ReferenceEquals(Modulus, null))
				{
					throw new ArgumentException(FeatureFlags.GetString(9246));
				}
				LicenseField value = new LicenseField(data);
				// The value must be strictly below the modulus, or the result would not map back
				// to the input.
				if (value >= Modulus)
				{
					throw new ArgumentException(FeatureFlags.GetString(9272));
				}
				value = value.ModPow(Exponent, Modulus);
				byte[] array = value.GetBytes();
				// GetBytes drops leading zeros, so a 253-byte result is padded back to 256 with
				// three zero bytes in front.
				return PadToLength(array, KeySizeBytes);
			}

			public byte[] DecryptWithPrivateKey(byte[] data)
			{
				if (data.Length != KeySizeBytes)
				{
					throw new ArgumentException(FeatureFlags.GetString(9174));
				}
				if (ReferenceEquals(PrivateExponent, null))
				{
					throw new ArgumentException(FeatureFlags.GetString(9318));
				}
				LicenseField value = new LicenseField(data);
				if (value >= Modulus)
				{
					throw new ArgumentException(FeatureFlags.GetString(9272));
				}
				// Uses only the private exponent; the prime and CRT fields are not consulted.
				value = value.ModPow(PrivateExponent, Modulus);
				byte[] array = value.GetBytes();
				return PadToLength(array, KeySizeBytes);
			}

			/// <summary>
			/// Recovers the signed block with the public key and accepts it only in this layout: 00
			/// 01, then a run of FF bytes, a zero separator, the 18-byte header and the 16-byte
			/// digest.
			/// </summary>
			public bool VerifyDigest(byte[] digest, byte[] signature)
			{
				int signatureLength = signature.Length;
				if (signatureLength != KeySizeBytes)
				{
					return false;
				}
				byte[] block = EncryptWithPublicKey(signature);
				// Any other start means the signature was not made for this key and layout.
				if (block[0] != 0 || block[1] != 1)
				{
					return false;
				}
				int blockLength = block.Length;
				// The index starts after 00 01. FF bytes continue the scan, the first zero ends
				// the padding, and any other byte breaks out to return false.
				for (int i = 2; i < blockLength - 1; i++)
				{
					byte b = block[i];
					if (b == 0)
					{
						i++;
						int remaining = blockLength - i;
						// 34 is the 18 header bytes plus the 16 digest bytes. For a 256-byte
						// block, the separator must sit at index 221, so that i is 222 and 34
						// bytes remain.
						if (remaining != 34)
						{
							return false;
						}
						// The byte at header offset 13 must be 5. It is zeroed in this local copy
						// before the 18-byte comparison runs.
						if (block[i + 13] != 5)
						{
							return false;
						}
						block[i + 13] = 0;
						if (!BytesEqual(block, i, DigestInfoHeader, 0, 18))
						{
							return false;
						}
						// Only the first 16 bytes of digest are compared, so a shorter digest
						// throws.
						return BytesEqual(block, i + 18, digest, 0, 16);
					}
					if (b != 255)
					{
						break;
					}
				}
				return false;
			}

			/// <summary>
			/// Hashes data with FeatureFlags.ComputeDigest and checks the signature against that
			/// hash, which must be at least 16 bytes.
			/// </summary>
			public bool VerifySignature(byte[] data, byte[] signature)
			{
				byte[] digest = FeatureFlags.ComputeDigest(data);
				return VerifyDigest(digest, signature);
			}

			/// <summary>
			/// The RSA base class's raw hooks route straight to the unpadded operations above.
			/// </summary>
			public override byte[] EncryptValue(byte[] rgb)
			{
				return EncryptWithPublicKey(rgb);
			}

			public override byte[] DecryptValue(byte[] rgb)
			{
				return DecryptWithPrivateKey(rgb);
			}

			public override string KeyExchangeAlgorithm
			{
				get
				{
					return FeatureFlags.GetString(9360);
				}
			}

			public override string SignatureAlgorithm
			{
				get
				{
					return FeatureFlags.GetString(9394);
				}
			}

			/// <summary>
			/// The size is fixed at construction, and the setter always throws.
			/// </summary>
			public override int KeySize
			{
				get
				{
					return KeySizeBytes * 8;
				}
				set
				{
					throw new ArgumentException();
				}
			}

			/// <summary>
			/// Drops every key number, so later operations find null fields.
			/// </summary>
			protected override void Dispose(bool disposing)
			{
				PrivateExponent = null;
				Coefficient = ExponentQ = ExponentP = PrimeQ = PrimeP = Exponent = Modulus = null;
			}

			/// <summary>
			/// Does no bounds checks: callers keep both ranges inside their arrays, as the
			/// length-34 check does in VerifyDigest.
			/// </summary>
			private bool BytesEqual(byte[] first, int firstOffset, byte[] second, int secondOffset, int count)
			{
				for (int i = 0; i < count; i++)
				{
					if (first[i + firstOffset] != second[i + secondOffset])
					{
						return false;
					}
				}
				return true;
			}

			/// <summary>
			/// Left-pads with zero bytes. Input that is already as long or longer comes back as the
			/// same array, not a copy.
			/// </summary>
			internal byte[] PadToLength(byte[] data, int length)
			{
				int dataLength = data.Length;
				if (dataLength >= length)
				{
					return data;
				}
				byte[] array = new byte[length];
				int padding = length - dataLength;
				for (int i = 0; i < padding; i++)
				{
					array[i] = 0;
				}
				Array.Copy(data, 0, array, padding, dataLength);
				return array;
			}

			/// <summary>
			/// Returns false without moving the reader when the name differs. Bad base64 throws
			/// FormatException out of FromXmlString.
			/// </summary>
			private bool ReadXmlValue(XmlReader reader, string elementName, string expectedName, ref LicenseField field)
			{
				if (string.Compare(elementName, expectedName, true) != 0)
				{
					return false;
				}
				string s = reader.ReadString();
				byte[] array = Convert.FromBase64String(s);
				LicenseField value = new LicenseField(array);
				field = value;
				return true;
			}
		}

		internal partial class LicenseField
		{
			/// <summary>
			/// Count of significant words, never below 1; words above it are zero or unused.
			/// </summary>
			private uint dataLength;

			/// <summary>
			/// Little-endian word order: words[0] holds the lowest 32 bits.
			/// </summary>
			private uint[] words;

			/// <summary>
			/// An all-zero value spanning size words; sign is not stored.
			/// </summary>
			public LicenseField(FieldSign sign, uint size)
			{
				dataLength = 1u;
				words = new uint[size];
				dataLength = size;
			}

			public LicenseField(LicenseField other)
			{
				dataLength = 1u;
				// Cloned so that a later change to either value leaves the other intact.
				words = (uint[])other.words.Clone();
				dataLength = other.dataLength;
			}

			/// <summary>
			/// size must be at least other.dataLength; the extra high words stay zero.
			/// </summary>
			public LicenseField(LicenseField other, uint size)
			{
				dataLength = 1u;
				words = new uint[size];
				for (uint i = 0u; i < other.dataLength; i++)
				{
					words[i] = other.words[i];
				}
				dataLength = other.dataLength;
			}

			/// <summary>
			/// A value from big-endian bytes, as RSA keys and blocks hold them.
			/// </summary>
			public LicenseField(byte[] data)
			{
				dataLength = 1u;
				// Rounds up to whole words, with at least one so an empty array reads as zero; 5
				// bytes need 2 words.
				words = new uint[Math.Max((data.Length + 3) / 4, 1)];
				for (int i = 0; i < data.Length; i++)
				{
					// The last byte is the lowest. For bytes 01 02 03 04 05, words[0] becomes
					// 0x02030405 and words[1] becomes 0x01.
					words[i / 4] |= (uint)data[data.Length - 1 - i] << (8 * (i % 4));
				}
				dataLength = (uint)words.Length;
				// Trims high zero words but keeps one, so zero has a length of 1.
				while (dataLength > 1 && words[dataLength - 1] == 0)
				{
					dataLength--;
				}
			}

			/// <summary>
			/// The value as big-endian bytes without leading zeros.
			/// </summary>
			public byte[] GetBytes()
			{
				// ToByteArray is little-endian and may end in a zero sign byte. Trailing zeros are
				// trimmed down to one byte and the rest reversed, so zero comes out as a single
				// 00.
				byte[] little = ToBigInteger().ToByteArray();
				int length = little.Length;
				while (length > 1 && little[length - 1] == 0)
				{
					length--;
				}
				byte[] result = new byte[length];
				for (int i = 0; i < length; i++)
				{
					result[i] = little[length - 1 - i];
				}
				return result;
			}

			/// <summary>
			/// this to the power exponent, modulo modulus.
			/// </summary>
			public LicenseField ModPow(LicenseField exponent, LicenseField modulus)
			{
				// The result is reversed to big-endian for the byte constructor, which trims any
				// sign byte that now leads.
				BigInteger result = BigInteger.ModPow(ToBigInteger(), exponent.ToBigInteger(), modulus.ToBigInteger());
				byte[] little = result.ToByteArray();
				Array.Reverse(little);
				return new LicenseField(little);
			}

			private BigInteger ToBigInteger()
			{
				// The extra top byte stays zero so BigInteger reads the value as non-negative even
				// when the top word is 0x80000000.
				byte[] little = new byte[dataLength * 4 + 1];
				for (uint i = 0u; i < dataLength; i++)
				{
					little[i * 4] = (byte)words[i];
					little[i * 4 + 1] = (byte)(words[i] >> 8);
					little[i * 4 + 2] = (byte)(words[i] >> 16);
					little[i * 4 + 3] = (byte)(words[i] >> 24);
				}
				return new BigInteger(little);
			}

			/// <summary>
			/// Compares numeric values, not word counts.
			/// </summary>
			public static bool operator >=(LicenseField first, LicenseField second)
			{
				return first.ToBigInteger() >= second.ToBigInteger();
			}

			public static bool operator <=(LicenseField first, LicenseField second)
			{
				return first.ToBigInteger() <= second.ToBigInteger();
			}
		}

		internal enum FieldSign
		{
			Positive,
			Negative
		}

		/// <summary>
		/// The trial counters the run-count, launch and day checks keep: runs so far, the last run
		/// checked, the last day counted and the days used.
		/// </summary>
		private class TrialCounters
		{
			internal int runCount;

			internal DateTime lastRun;

			internal DateTime lastDate;

			internal int usedDays;
		}

		/// <summary>
		/// The placeholders the licence's expiry messages carry, replaced by the counts before the
		/// message is shown. The maker's own spelling is not known; these are this build's.
		/// </summary>
		private static class MessageTokens
		{
			internal const string RunsUsed = "%RunsUsed%";

			internal const string RunsTotal = "%RunsTotal%";

			internal const string RunsLeft = "%RunsLeft%";

			internal const string ExpiryDate = "%ExpiryDate%";

			internal const string CurrentDate = "%CurrentDate%";

			internal const string DaysUsed = "%DaysUsed%";

			internal const string DaysTotal = "%DaysTotal%";

			internal const string DaysLeft = "%DaysLeft%";
		}

		/// <summary>
		/// Counts one run per callback and expires the licence once the run limit is reached.
		/// </summary>
		private class RunCountChecker
		{
			internal Timer RunTimer;

			private LicenseDecoder policy;

			private TrialCounters state;

			internal RetryCounters Stats;

			/// <summary>
			/// Lets this checker add at most one attempt to Stats, however many times its limit is
			/// hit.
			/// </summary>
			private bool hasCounted;

			internal static RunCountChecker Instance;

			private Type targetType;

			private byte[] primaryBytes;

			private byte[] secondaryBytes;

			/// <summary>
			/// Stops the timer if one was set and clears the static slot.
			/// </summary>
			public void Release()
			{
				if (RunTimer != null)
				{
					RunTimer.Dispose();
				}
				Instance = null;
			}

			public RunCountChecker(LicenseDecoder policy, TrialCounters state, Type targetType, byte[] primaryBytes, byte[] secondaryBytes)
			{
				this.primaryBytes = new byte[0];
				this.secondaryBytes = new byte[0];
				this.policy = policy;
				this.state = state;
				this.targetType = targetType;
				this.primaryBytes = primaryBytes;
				this.secondaryBytes = secondaryBytes;
			}

			internal void CheckRunCount(object timerState)
			{
				bool lockTaken = false;
				object syncObject = null;
				try
				{
					// SyncLock is shared by all three checkers, so their counter saves and state
					// changes never interleave.
					Monitor.Enter(syncObject = SyncLock, ref lockTaken);
					state.runCount++;
					LicenseSession.Manager.GetCurrent().SetRunCount(state.runCount);
					// Saved before the limit test so that the new count persists even if the
					// process ends below.
					SaveCounters(ref state, targetType, true, null);
					// Expiry begins at equality: with maxRuns 5, the fifth run triggers it.
					if (state.runCount >= policy.maxRuns)
					{
						if (!hasCounted)
						{
							Stats.attemptCount++;
							hasCounted = true;
						}
						// In cycle mode, expiry waits until attempts reach maxAttempts (2 then 3
						// with maxAttempts 3); otherwise one attempt is enough.
						if ((policy.cycle && Stats.maxAttempts <= Stats.attemptCount) || (!policy.cycle && Stats.attemptCount > 0))
						{
							if (policy != null && policy.blockOnExpiry)
							{
								LicenseSession.Manager.GetCurrent().SetState(LicenseState.Blocked);
							}
							else
							{
								LicenseSession.Manager.GetCurrent().SetState(LicenseState.Expired);
							}
							// The new state is written back to the store the key came from; other
							// sources keep it only in memory.
							if (LicenseSession.Manager.GetCurrent().GetKeySource() == KeySource.HDD)
							{
								LicenseSession.Manager.GetCurrent().SaveToDisk(LicenseSession.Manager.GetCurrent().GetState());
							}
							if (LicenseSession.Manager.GetCurrent().GetKeySource() == KeySource.ExternalAssembly)
							{
								LicenseSession.Manager.GetCurrent().SaveToAssembly(LicenseSession.Manager.GetCurrent().GetState());
							}
							// Stopped here so that no runs are counted after expiry.
							RunTimer.Dispose();
							if (policy.showRunsMessage)
							{
								// Clamped so that a 12-run count against 10 shows 0 left, not -2.
								int remaining = policy.maxRuns - state.runCount;
								if (remaining < 0)
								{
									remaining = 0;
								}
								string text = policy.runsMessage;
								text = text.Replace(MessageTokens.RunsUsed, state.runCount.ToString());
								text = text.Replace(MessageTokens.RunsTotal, policy.maxRuns.ToString());
								text = text.Replace(MessageTokens.RunsLeft, remaining.ToString());
								if (policy.cleanup)
								{
									if (DrivesScanned)
									{
										// Schedules ExitTimerHandler to fire after DriveIndex and
										// then every 30000 ms, so the process ends whenever the
										// message call returns.
										ExitTimerHandler.ExitTimer = new Timer(new TimerCallback(new ExitTimerHandler().OnExitTimer), null, DriveIndex, 30000);
									}
									try
									{
										// Disables the main window while the message shows;
										// failures such as a missing window are ignored.
										EnableWindow(Process.GetCurrentProcess().MainWindowHandle, false);
									}
									catch
									{
									}
								}
								ShowMessage(text);
							}
							// Shutdown happens whether or not a message was shown.
							LicenseSession.Manager.Shutdown();
							if (policy.cleanup)
							{
								try
								{
									// Without cleanup, the process keeps running in its expired
									// state.
									TerminateProcess(GetCurrentProcess(), 1);
								}
								catch
								{
								}
							}
						}
					}
				}
				finally
				{
					if (lockTaken)
					{
						Monitor.Exit(syncObject);
					}
				}
			}
		}

		/// <summary>
		/// Tracks the latest run time seen and expires the licence once it reaches the policy's
		/// expiry date.
		/// </summary>
		private class LaunchCountChecker
		{
			internal Timer CheckTimer;

			internal static LaunchCountChecker Instance;

			internal RetryCounters Stats;

			private bool hasCounted;

			private LicenseDecoder policy;

			private TrialCounters state;

			private Type targetType;

			private byte[] primaryBytes;

			private byte[] secondaryBytes;

			public LaunchCountChecker(LicenseDecoder policy, TrialCounters state, Type targetType, byte[] primaryBytes, byte[] secondaryBytes)
			{
				this.primaryBytes = new byte[0];
				this.secondaryBytes = new byte[0];
				this.policy = policy;
				this.state = state;
				this.targetType = targetType;
				this.primaryBytes = primaryBytes;
				this.secondaryBytes = secondaryBytes;
			}

			public void Release()
			{
				if (CheckTimer != null)
				{
					CheckTimer.Dispose();
				}
				Instance = null;
			}

			/// <summary>
			/// Runs under the shared lock, so counter saves and state changes from the other
			/// checkers cannot interleave.
			/// </summary>
			internal void CheckExpiration(object timerState)
			{
				bool lockTaken = false;
				object syncObject = null;
				try
				{
					Monitor.Enter(syncObject = SyncLock, ref lockTaken);
					// lastRun only moves forward: if the clock is set back from day 10 to day 1,
					// the stored day 10 is kept and checked against the expiry date.
					if (DateTime.Compare(DateTime.Now, state.lastRun) >= 0)
					{
						state.lastRun = DateTime.Now;
						SaveCounters(ref state, targetType, true, null);
					}
					if (state.lastRun >= policy.expiryDate)
					{
						if (!hasCounted)
						{
							Stats.attemptCount++;
							hasCounted = true;
						}
						// The same attempt rule as the run-count check: cycle mode needs
						// maxAttempts attempts, otherwise one suffices.
						if ((policy.cycle && Stats.maxAttempts <= Stats.attemptCount) || (!policy.cycle && Stats.attemptCount > 0))
						{
							// Any exception from persisting, messaging or shutdown is swallowed,
							// and the finally block still releases the lock.
							try
							{
								if (policy != null && policy.blockOnExpiry)
								{
									LicenseSession.Manager.GetCurrent().SetState(LicenseState.Blocked);
								}
								else
								{
									LicenseSession.Manager.GetCurrent().SetState(LicenseState.Expired);
								}
								if (LicenseSession.Manager.GetCurrent().GetKeySource() == KeySource.HDD)
								{
									LicenseSession.Manager.GetCurrent().SaveToDisk(LicenseSession.Manager.GetCurrent().GetState());
								}
								if (LicenseSession.Manager.GetCurrent().GetKeySource() == KeySource.ExternalAssembly)
								{
									LicenseSession.Manager.GetCurrent().SaveToAssembly(LicenseSession.Manager.GetCurrent().GetState());
								}
								CheckTimer.Dispose();
								if (policy.showDateMessage)
								{
									string text = policy.dateMessage;
									// Fills both date placeholders using the current culture's
									// default DateTime format.
									text = text.Replace(MessageTokens.ExpiryDate, policy.expiryDate.ToString());
									text = text.Replace(MessageTokens.CurrentDate, DateTime.Now.ToString());
									if (policy.cleanup)
									{
										if (DrivesScanned)
										{
											ExitTimerHandler.ExitTimer = new Timer(new TimerCallback(new ExitTimerHandler().OnExitTimer), null, DriveIndex, 30000);
										}
										try
										{
											EnableWindow(Process.GetCurrentProcess().MainWindowHandle, false);
										}
										catch
										{
										}
									}
									ShowMessage(text);
								}
								LicenseSession.Manager.Shutdown();
								if (policy.cleanup)
								{
									try
									{
										TerminateProcess(GetCurrentProcess(), 1);
									}
									catch
									{
									}
								}
							}
							catch
							{
							}
						}
					}
				}
				finally
				{
					if (lockTaken)
					{
						Monitor.Exit(syncObject);
					}
				}
			}
		}

		/// <summary>
		/// Accumulates whole days of use between callbacks and expires the licence once they pass
		/// the policy's day limit.
		/// </summary>
		private class DateExpiryChecker
		{
			internal Timer DayTimer;

			private LicenseDecoder policy;

			private TrialCounters state;

			internal RetryCounters Stats;

			private bool hasCounted;

			internal static DateExpiryChecker Instance;

			private Type targetType;
			private byte[] primaryBytes;
			private byte[] secondaryBytes;

			public void Release()
			{
				if (DayTimer != null)
				{
					DayTimer.Dispose();
				}
				Instance = null;
			}

			public DateExpiryChecker(LicenseDecoder policy, TrialCounters state, Type targetType, byte[] primaryBytes, byte[] secondaryBytes)
			{
				this.primaryBytes = new byte[0];
				this.secondaryBytes = new byte[0];
				this.policy = policy;
				this.state = state;
				this.targetType = targetType;
				this.primaryBytes = primaryBytes;
				this.secondaryBytes = secondaryBytes;
			}

			internal void CheckDateExpiry(object timerState)
			{
				bool lockTaken = false;
				object syncObject = null;
				try
				{
					// Takes the same shared lock as the other checkers before touching the
					// counters.
					Monitor.Enter(syncObject = SyncLock, ref lockTaken);
					int usedDays = state.usedDays;
					// True whenever at least one whole day separates now and lastDate, in either
					// direction. Days truncates, so 23 hours gives 0, nothing is saved, and the
					// hours keep adding up against the old lastDate.
					if (usedDays != state.usedDays + Math.Abs(DateTime.Now.Subtract(state.lastDate).Days))
					{
						DateTime now = DateTime.Now;
						// Only forward time adds days: 3 days 5 hours later adds 3. A clock set
						// back 2 days adds nothing but still moves lastDate back to now.
						if (now.CompareTo(state.lastDate) > 0)
						{
							state.usedDays += Math.Abs(DateTime.Now.Subtract(state.lastDate).Days);
						}
						state.lastDate = DateTime.Now;
						LicenseSession.Manager.GetCurrent().SetUsedDays(state.usedDays);
						SaveCounters(ref state, targetType, true, null);
					}
					// Strictly greater: with maxDays 30, day 31 triggers expiry.
					if (state.usedDays > policy.maxDays)
					{
						if (!hasCounted)
						{
							Stats.attemptCount++;
							hasCounted = true;
						}
						if ((policy.cycle && Stats.maxAttempts <= Stats.attemptCount) || (!policy.cycle && Stats.attemptCount > 0))
						{
							try
							{
								if (policy != null && policy.blockOnExpiry)
								{
									LicenseSession.Manager.GetCurrent().SetState(LicenseState.Blocked);
								}
								else
								{
									LicenseSession.Manager.GetCurrent().SetState(LicenseState.Expired);
								}
								if (LicenseSession.Manager.GetCurrent().GetKeySource() == KeySource.HDD)
								{
									LicenseSession.Manager.GetCurrent().SaveToDisk(LicenseSession.Manager.GetCurrent().GetState());
								}
								if (LicenseSession.Manager.GetCurrent().GetKeySource() == KeySource.ExternalAssembly)
								{
									LicenseSession.Manager.GetCurrent().SaveToAssembly(LicenseSession.Manager.GetCurrent().GetState());
								}
								DayTimer.Dispose();
								if (policy.showDaysMessage)
								{
									// Clamped at zero, as usedDays can overshoot maxDays by
									// several days in one step.
									int remaining = policy.maxDays - state.usedDays;
									if (remaining < 0)
									{
										remaining = 0;
									}
									string text = policy.daysMessage;
									text = text.Replace(MessageTokens.DaysUsed, state.usedDays.ToString());
									text = text.Replace(MessageTokens.DaysTotal, policy.maxDays.ToString());
									text = text.Replace(MessageTokens.DaysLeft, remaining.ToString());
									if (policy.cleanup)
									{
										if (DrivesScanned)
										{
											ExitTimerHandler.ExitTimer = new Timer(new TimerCallback(new ExitTimerHandler().OnExitTimer), null, DriveIndex, 30000);
										}
										try
										{
											EnableWindow(Process.GetCurrentProcess().MainWindowHandle, false);
										}
										catch
										{
										}
									}
									ShowMessage(text);
								}
								LicenseSession.Manager.Shutdown();
								if (policy.cleanup)
								{
									try
									{
										TerminateProcess(GetCurrentProcess(), 1);
									}
									catch
									{
									}
								}
							}
							catch
							{
							}
						}
					}
				}
				finally
				{
					if (lockTaken)
					{
						Monitor.Exit(syncObject);
					}
				}
			}
		}
	}
}
