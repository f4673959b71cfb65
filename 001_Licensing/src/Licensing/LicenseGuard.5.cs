using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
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

			internal void OnExitTimer(object state)
			{
				ExitTimer.Dispose();
				LicenseSession.gqF986y0okfxJRfd3r.jakZEpsRBX();
				try
				{
					TerminateProcess(GetCurrentProcess(), 1);
				}
				catch
				{
				}
			}
		}

		[LicenseProvider(typeof(LicenseGuard))]
		private class LicensedComponent
		{
			public LicensedComponent()
			{
			}
		}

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

			public override void Dispose()
			{
			}
		}

		internal class LicenseData : RSA
		{
			private const int BlockTypeOne = 1;

			private const int BlockTypeTwo = 2;

			internal int KeySizeBytes;

			internal LicenseField Modulus;

			internal LicenseField Exponent;

			internal LicenseField PrimeP;

			internal LicenseField PrimeQ;

			internal LicenseField ExponentP;

			internal LicenseField ExponentQ;

			internal LicenseField Coefficient;

			internal LicenseField PrivateExponent;

			internal static byte[] DigestInfoHeader;

			static LicenseData()
			{
				DigestInfoHeader = new byte[] { 48, 32, 48, 12, 6, 8, 42, 134, 72, 134, 247, 13, 2, 0, 5, 0, 4, 16 };
			}

			public LicenseData()
			{
				KeySizeBytes = 256;
			}

			public LicenseData(int keySize)
			{
				KeySizeBytes = keySize / 8;
			}

			public override void FromXmlString(string xmlString)
			{
				StringReader stringReader = new StringReader(xmlString);
				XmlTextReader xmlTextReader = new XmlTextReader(stringReader);
				xmlTextReader.DtdProcessing = DtdProcessing.Prohibit;
				PrivateExponent = null;
				Coefficient = ExponentQ = ExponentP = PrimeQ = PrimeP = Exponent = Modulus = null;
				while (true)
				{
					XmlNodeType xmlNodeType = xmlTextReader.MoveToContent();
					switch (xmlNodeType)
					{
					case XmlNodeType.None:
						return;
					case XmlNodeType.Element:
					{
						string name = xmlTextReader.Name;
						if (ReadXmlValue(xmlTextReader, name, FeatureFlags.ard(9088), ref Modulus))
						{
							continue;
						}
						if (ReadXmlValue(xmlTextReader, name, FeatureFlags.ard(9106), ref Exponent))
						{
							continue;
						}
						if (ReadXmlValue(xmlTextReader, name, FeatureFlags.ard(9126), ref PrimeP))
						{
							continue;
						}
						if (ReadXmlValue(xmlTextReader, name, FeatureFlags.ard(9132), ref PrimeQ))
						{
							continue;
						}
						if (ReadXmlValue(xmlTextReader, name, FeatureFlags.ard(9138), ref ExponentP))
						{
							continue;
						}
						if (ReadXmlValue(xmlTextReader, name, FeatureFlags.ard(9146), ref ExponentQ))
						{
							continue;
						}
						if (ReadXmlValue(xmlTextReader, name, FeatureFlags.ard(9154), ref Coefficient))
						{
							continue;
						}
						if (ReadXmlValue(xmlTextReader, name, FeatureFlags.ard(3992), ref PrivateExponent))
						{
							continue;
						}
						xmlTextReader.ReadString();
						continue;
					}
					case XmlNodeType.EndElement:
						break;
					default:
						throw new ArgumentException();
					}
					xmlTextReader.ReadEndElement();
				}
			}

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

			public override RSAParameters ExportParameters(bool includePrivateParameters)
			{
				RSAParameters result = default(RSAParameters);
				result.Modulus = Modulus.L1Z5PHSRxd();
				result.Exponent = Exponent.L1Z5PHSRxd();
				if (includePrivateParameters)
				{
					result.P = PrimeP.L1Z5PHSRxd();
					result.Q = PrimeQ.L1Z5PHSRxd();
					result.DP = ExponentP.L1Z5PHSRxd();
					result.DQ = ExponentQ.L1Z5PHSRxd();
					result.InverseQ = Coefficient.L1Z5PHSRxd();
					result.D = PrivateExponent.L1Z5PHSRxd();
				}
				return result;
			}

			public byte[] EncryptWithPublicKey(byte[] data)
			{
				if (data.Length != KeySizeBytes)
				{
					throw new ArgumentException(FeatureFlags.ard(9174));
				}
				if (ReferenceEquals(Modulus, null))
				{
					throw new ArgumentException(FeatureFlags.ard(9246));
				}
				LicenseField value = new LicenseField(data);
				if (value >= Modulus)
				{
					throw new ArgumentException(FeatureFlags.ard(9272));
				}
				value = value.iQC5ryeb72(Exponent, Modulus);
				byte[] array = value.L1Z5PHSRxd();
				return PadToLength(array, KeySizeBytes);
			}

			public byte[] DecryptWithPrivateKey(byte[] data)
			{
				if (data.Length != KeySizeBytes)
				{
					throw new ArgumentException(FeatureFlags.ard(9174));
				}
				if (ReferenceEquals(PrivateExponent, null))
				{
					throw new ArgumentException(FeatureFlags.ard(9318));
				}
				LicenseField value = new LicenseField(data);
				if (value >= Modulus)
				{
					throw new ArgumentException(FeatureFlags.ard(9272));
				}
				value = value.iQC5ryeb72(PrivateExponent, Modulus);
				byte[] array = value.L1Z5PHSRxd();
				return PadToLength(array, KeySizeBytes);
			}

			public bool VerifyDigest(byte[] digest, byte[] signature)
			{
				int signatureLength = signature.Length;
				if (signatureLength != KeySizeBytes)
				{
					return false;
				}
				byte[] block = EncryptWithPublicKey(signature);
				if (block[0] != 0 || block[1] != 1)
				{
					return false;
				}
				int blockLength = block.Length;
				for (int i = 2; i < blockLength - 1; i++)
				{
					byte b = block[i];
					if (b == 0)
					{
						i++;
						int remaining = blockLength - i;
						if (remaining != 34)
						{
							return false;
						}
						if (block[i + 13] != 5)
						{
							return false;
						}
						block[i + 13] = 0;
						if (!BytesEqual(block, i, DigestInfoHeader, 0, 18))
						{
							return false;
						}
						return BytesEqual(block, i + 18, digest, 0, 16);
					}
					if (b != 255)
					{
						break;
					}
				}
				return false;
			}

			public bool VerifySignature(byte[] data, byte[] signature)
			{
				byte[] digest = FeatureFlags.arb(data);
				return VerifyDigest(digest, signature);
			}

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
					return FeatureFlags.ard(9360);
				}
			}

			public override string SignatureAlgorithm
			{
				get
				{
					return FeatureFlags.ard(9394);
				}
			}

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

			protected override void Dispose(bool disposing)
			{
				PrivateExponent = null;
				Coefficient = ExponentQ = ExponentP = PrimeQ = PrimeP = Exponent = Modulus = null;
			}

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
			private uint dataLength;

			private uint[] words;

			public LicenseField(VgxAptRX3bsN8gcEgn sign, uint size)
			{
				dataLength = 1u;
				words = new uint[size];
				dataLength = size;
			}

			public LicenseField(LicenseField other)
			{
				dataLength = 1u;
				words = (uint[])other.words.Clone();
				dataLength = other.dataLength;
			}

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
		}

		private class RunCountChecker
		{
			internal Timer RunTimer;

			private jd policy;

			private jc state;

			internal RetryCounters Stats;

			private bool hasCounted;

			internal static RunCountChecker Instance;

			private Type targetType;

			private byte[] primaryBytes;

			private byte[] secondaryBytes;

			public void Release()
			{
				if (RunTimer != null)
				{
					RunTimer.Dispose();
				}
				Instance = null;
			}

			public RunCountChecker(jd policy, jc state, Type targetType, byte[] primaryBytes, byte[] secondaryBytes)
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
					Monitor.Enter(syncObject = SyncLock, ref lockTaken);
					state.bai++;
					LicenseSession.gqF986y0okfxJRfd3r.rHtZ84roRY().zoBdv0NsW7(state.bai);
					awm(ref state, targetType, true, null);
					if (state.bai >= policy.bcl)
					{
						if (!hasCounted)
						{
							Stats.attemptCount++;
							hasCounted = true;
						}
						if ((policy.bcp && Stats.maxAttempts <= Stats.attemptCount) || (!policy.bcp && Stats.attemptCount > 0))
						{
							if (policy != null && policy.bbq)
							{
								LicenseSession.gqF986y0okfxJRfd3r.rHtZ84roRY().H2qD9kg9C3(LicenseState.Blocked);
							}
							else
							{
								LicenseSession.gqF986y0okfxJRfd3r.rHtZ84roRY().H2qD9kg9C3(LicenseState.Expired);
							}
							if (LicenseSession.gqF986y0okfxJRfd3r.rHtZ84roRY().ejeD2kBCnU() == KeySource.HDD)
							{
								LicenseSession.gqF986y0okfxJRfd3r.rHtZ84roRY().sRhDcdQaxy(LicenseSession.gqF986y0okfxJRfd3r.rHtZ84roRY().ywBDshNnie());
							}
							if (LicenseSession.gqF986y0okfxJRfd3r.rHtZ84roRY().ejeD2kBCnU() == KeySource.ExternalAssembly)
							{
								LicenseSession.gqF986y0okfxJRfd3r.rHtZ84roRY().kjrDfGr3UK(LicenseSession.gqF986y0okfxJRfd3r.rHtZ84roRY().ywBDshNnie());
							}
							RunTimer.Dispose();
							if (policy.bda)
							{
								int remaining = policy.bcl - state.bai;
								if (remaining < 0)
								{
									remaining = 0;
								}
								string text = policy.bdk;
								text = text.Replace(jb.azo, state.bai.ToString());
								text = text.Replace(jb.azp, policy.bcl.ToString());
								text = text.Replace(jb.azg, remaining.ToString());
								if (policy.bcs)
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
							LicenseSession.gqF986y0okfxJRfd3r.jakZEpsRBX();
							if (policy.bcs)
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

		private class LaunchCountChecker
		{
			internal Timer CheckTimer;

			internal static LaunchCountChecker Instance;

			internal RetryCounters Stats;

			private bool hasCounted;

			private jd policy;

			private jc state;

			private Type targetType;

			private byte[] primaryBytes;

			private byte[] secondaryBytes;

			public LaunchCountChecker(jd policy, jc state, Type targetType, byte[] primaryBytes, byte[] secondaryBytes)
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

			internal void CheckExpiration(object timerState)
			{
				bool lockTaken = false;
				object syncObject = null;
				try
				{
					Monitor.Enter(syncObject = SyncLock, ref lockTaken);
					if (DateTime.Compare(DateTime.Now, state.bae) >= 0)
					{
						state.bae = DateTime.Now;
						awm(ref state, targetType, true, null);
					}
					if (state.bae >= policy.bcf)
					{
						if (!hasCounted)
						{
							Stats.attemptCount++;
							hasCounted = true;
						}
						if ((policy.bcp && Stats.maxAttempts <= Stats.attemptCount) || (!policy.bcp && Stats.attemptCount > 0))
						{
							try
							{
								if (policy != null && policy.bbq)
								{
									LicenseSession.gqF986y0okfxJRfd3r.rHtZ84roRY().H2qD9kg9C3(LicenseState.Blocked);
								}
								else
								{
									LicenseSession.gqF986y0okfxJRfd3r.rHtZ84roRY().H2qD9kg9C3(LicenseState.Expired);
								}
								if (LicenseSession.gqF986y0okfxJRfd3r.rHtZ84roRY().ejeD2kBCnU() == KeySource.HDD)
								{
									LicenseSession.gqF986y0okfxJRfd3r.rHtZ84roRY().sRhDcdQaxy(LicenseSession.gqF986y0okfxJRfd3r.rHtZ84roRY().ywBDshNnie());
								}
								if (LicenseSession.gqF986y0okfxJRfd3r.rHtZ84roRY().ejeD2kBCnU() == KeySource.ExternalAssembly)
								{
									LicenseSession.gqF986y0okfxJRfd3r.rHtZ84roRY().kjrDfGr3UK(LicenseSession.gqF986y0okfxJRfd3r.rHtZ84roRY().ywBDshNnie());
								}
								CheckTimer.Dispose();
								if (policy.bcv)
								{
									string text = policy.bdg;
									text = text.Replace(jb.azi, policy.bcf.ToString());
									text = text.Replace(jb.azj, DateTime.Now.ToString());
									if (policy.bcs)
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
								LicenseSession.gqF986y0okfxJRfd3r.jakZEpsRBX();
								if (policy.bcs)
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

		private class DateExpiryChecker
		{
			internal Timer DayTimer;

			private jd policy;

			private jc state;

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

			public DateExpiryChecker(jd policy, jc state, Type targetType, byte[] primaryBytes, byte[] secondaryBytes)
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
					Monitor.Enter(syncObject = SyncLock, ref lockTaken);
					int usedDays = state.baj;
					if (usedDays != state.baj + Math.Abs(DateTime.Now.Subtract(state.baf).Days))
					{
						DateTime now = DateTime.Now;
						if (now.CompareTo(state.baf) > 0)
						{
							state.baj += Math.Abs(DateTime.Now.Subtract(state.baf).Days);
						}
						state.baf = DateTime.Now;
						LicenseSession.gqF986y0okfxJRfd3r.rHtZ84roRY().o6yDtL6Ycy(state.baj);
						awm(ref state, targetType, true, null);
					}
					if (state.baj > policy.bcd)
					{
						if (!hasCounted)
						{
							Stats.attemptCount++;
							hasCounted = true;
						}
						if ((policy.bcp && Stats.maxAttempts <= Stats.attemptCount) || (!policy.bcp && Stats.attemptCount > 0))
						{
							try
							{
								if (policy != null && policy.bbq)
								{
									LicenseSession.gqF986y0okfxJRfd3r.rHtZ84roRY().H2qD9kg9C3(LicenseState.Blocked);
								}
								else
								{
									LicenseSession.gqF986y0okfxJRfd3r.rHtZ84roRY().H2qD9kg9C3(LicenseState.Expired);
								}
								if (LicenseSession.gqF986y0okfxJRfd3r.rHtZ84roRY().ejeD2kBCnU() == KeySource.HDD)
								{
									LicenseSession.gqF986y0okfxJRfd3r.rHtZ84roRY().sRhDcdQaxy(LicenseSession.gqF986y0okfxJRfd3r.rHtZ84roRY().ywBDshNnie());
								}
								if (LicenseSession.gqF986y0okfxJRfd3r.rHtZ84roRY().ejeD2kBCnU() == KeySource.ExternalAssembly)
								{
									LicenseSession.gqF986y0okfxJRfd3r.rHtZ84roRY().kjrDfGr3UK(LicenseSession.gqF986y0okfxJRfd3r.rHtZ84roRY().ywBDshNnie());
								}
								DayTimer.Dispose();
								if (policy.bcu)
								{
									int remaining = policy.bcd - state.baj;
									if (remaining < 0)
									{
										remaining = 0;
									}
									string text = policy.bdf;
									text = text.Replace(jb.aze, state.baj.ToString());
									text = text.Replace(jb.azh, policy.bcd.ToString());
									text = text.Replace(jb.azf, remaining.ToString());
									if (policy.bcs)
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
								LicenseSession.gqF986y0okfxJRfd3r.jakZEpsRBX();
								if (policy.bcs)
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
