/*
 * Implements a component-model licence provider. GetLicense, or InitializeLicense once at
 * start-up, runs CheckLicense. CheckLicense takes licence bytes from the caller or from the first
 * existing file among several derived paths, then verifies and loads them through LicenseDecoder.
 * It records the outcome on the current LicenseSession and ends the check through the session
 * manager's EndCheck. A successful pass stores the decoder in the shared static CurrentState; a
 * failed one clears it and either throws LicenseException or returns null. The class also holds
 * path helpers, a hex digest helper and a per-instance xorshift generator that must be seeded
 * before use.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using Licensing.Sources;

namespace Licensing
{
	[DesignTimeVisible(false)]
	internal partial class LicenseGuard : LicenseProvider
	{
		private const int ExpectedTag = 1718264361;
		/// <summary>
		/// 2^-31; NextRandomBelow multiplies a 31-bit draw by this same value (written as a literal
		/// there), which maps it into [0, 1) before scaling.
		/// </summary>
		private const double UnitScale = 4.656612873077393e-10;
		private const double UnitScaleHalf = 2.3283064365386963e-10;
		/// <summary>
		/// Same values that SeedRandom writes into rngY, rngZ and rngW.
		/// </summary>
		private const uint DefaultSeedY = 842502087u;
		private const uint DefaultSeedZ = 3579807591u;
		private const uint DefaultSeedW = 273326509u;
		private const uint Bit30 = 1073741824u;
		private const uint Bit31 = 2147483648u;
		private const uint ValueOne = 1u;
		private const uint ValueTwo = 2u;
		private const uint ModeOne = 1u;
		private const uint ModeTwo = 2u;
		private const uint ModeThree = 3u;
		private const uint ModeFour = 4u;

		/// <summary>
		/// Held by the background and start-up checks around CheckLicense and by the completion
		/// handler around EndCheck, so those steps do not interleave.
		/// </summary>
		internal static object SyncLock;
		internal static object LoadLock;
		private static SortedList LicenseTable;
		private static SortedList ResourceTable;
		/// <summary>
		/// Re-entrancy guard: while set, GetLicense returns a PendingLicense at once instead of
		/// starting another check.
		/// </summary>
		private static bool isLicensing;
		private static bool isInitialized;
		internal static byte[] EmptyBlob;
		/// <summary>
		/// Four-word xorshift state, one set per instance; a new instance holds zero in all four
		/// words, from which every draw is 0, so SeedRandom must run first.
		/// </summary>
		private uint rngX;
		private uint rngY;
		private uint rngZ;
		private uint rngW;
		private uint rngSpare;
		internal static byte[] KeyBytes;
		internal static byte[] LicenseBytes;
		internal static string KeyPrefix;
		internal static string LicenseSecret;
		private static System.Timers.Timer refreshTimer;
		private static DateTime lastCheck;
		private static byte[] cachedBytes;
		private static bool hasCache;
		private static string cacheKey;
		private static string cacheName;
		private static string cacheValue;
		private static string cachePath;
		private static bool useCache;
		private static bool isVerified;
		private static object cacheLock;
		private static bool skipDrives;
		private static bool isScanning;
		private static List<DriveInfo> driveList;
		internal static bool DrivesScanned;
		internal static int DriveIndex;
		/// <summary>
		/// The decoder from the last successful CheckLicense; set to null by any failed pass, so
		/// readers see no licence rather than an older one.
		/// </summary>
		internal static LicenseDecoder CurrentState;
		private static string pathHint;
		internal static string Endpoint;
		internal static string AltEndpoint;
		private static string serialCache;
		private static bool hasTempName;
		private static string cpuMachineId;
		private static bool cpuChecked;
		private static string boardId;
		private static bool boardChecked;
		private static string hostName;
		private static bool hasHost;
		private static Hashtable attributeTable;
		private static string keyFile;
		private static bool hasKeyFile;
		private static string customerId;
		private static bool isTrusted;
		private static string signature;
		private static bool hasSignature;
		private static Hashtable claimTable;
		private static string issuedTo;
		private static bool isExpired;
		private static string productCode;
		private static bool isActivated;
		private static bool acquiringLicense;

		[DllImport("user32.dll", EntryPoint = "EnableWindow")]
		internal static extern bool EnableWindow(IntPtr hWnd, bool bEnable);

		[DllImport("kernel32.dll", EntryPoint = "GetModuleFileName", SetLastError = true)]
		public static extern uint GetModuleFileName([In] IntPtr hModule, [Out] StringBuilder fileName, [In] [MarshalAs(UnmanagedType.U4)] int size);

		[DllImport("kernel32.dll", EntryPoint = "TerminateProcess", CharSet = CharSet.Auto, SetLastError = true)]
		internal static extern bool TerminateProcess(IntPtr hProcess, int exitCode);

		[DllImport("kernel32.dll", EntryPoint = "GetCurrentProcess", CharSet = CharSet.Ansi, SetLastError = true)]
		internal static extern IntPtr GetCurrentProcess();

		[DllImport("kernel32", EntryPoint = "GetFileSize", SetLastError = true)]
		private static extern uint GetFileSize(uint hFile, IntPtr fileSizeHigh);

		[DllImport("kernel32", EntryPoint = "ReadFile", SetLastError = true)]
		private static extern uint ReadFile(uint hFile, byte[] buffer, uint bytesToRead, ref uint bytesRead, IntPtr overlapped);

		[DllImport("kernel32", EntryPoint = "CreateFile", SetLastError = true)]
		private static extern uint CreateFile(string fileName, uint desiredAccess, uint shareMode, IntPtr securityAttributes, uint creationDisposition, uint flagsAndAttributes, IntPtr templateFile);

		[DllImport("kernel32.dll", EntryPoint = "CreateFile")]
		private static extern IntPtr CreateFile(string fileName, uint desiredAccess, int shareMode, IntPtr securityAttributes, int creationDisposition, int flagsAndAttributes, IntPtr templateFile);

		[DllImport("kernel32.dll", EntryPoint = "WriteFile", SetLastError = true)]
		private static extern bool WriteFile(uint hFile, byte[] buffer, uint bytesToWrite, ref uint bytesWritten, IntPtr overlapped);

		[DllImport("kernel32.dll", EntryPoint = "CloseHandle", SetLastError = true)]
		private static extern bool CloseHandle(uint hObject);

		[DllImport("iphlpapi.dll", EntryPoint = "GetAdaptersInfo", CharSet = CharSet.Ansi)]
		internal static extern int GetAdaptersInfo(IntPtr adapterInfo, ref long size);

		[MethodImpl(MethodImplOptions.NoInlining)]
		static LicenseGuard()
		{
			SyncLock = new object();
			LoadLock = new object();
			LicenseTable = new SortedList();
			ResourceTable = new SortedList();
			isLicensing = false;
			isInitialized = false;
			EmptyBlob = new byte[] { };

			// Sized here at 32 and 16 bytes; nothing in this class writes their contents.
			KeyBytes = new byte[32];
			LicenseBytes = new byte[16];

			KeyPrefix = "";
			LicenseSecret = "";
			cachedBytes = new byte[] { };
			hasCache = false;

			cacheKey = String.Empty;
			cacheName = String.Empty;
			cacheValue = String.Empty;
			cachePath = String.Empty;
			useCache = false;
			isVerified = false;

			cacheLock = new object();

			skipDrives = false;
			isScanning = false;
			driveList = new List<DriveInfo>();
			DrivesScanned = false;
			DriveIndex = -1;

			CurrentState = null;

			pathHint = null;
			Endpoint = "";
			AltEndpoint = "";
			serialCache = "";
			hasTempName = false;
			cpuMachineId = "";
			cpuChecked = false;
			boardId = "";
			boardChecked = false;
			hostName = "";
			hasHost = false;
			attributeTable = new Hashtable();
			keyFile = "";
			hasKeyFile = false;
			customerId = "";
			isTrusted = false;
			signature = "";
			hasSignature = false;
			claimTable = new Hashtable();
			issuedTo = "";
			isExpired = false;
			productCode = "";
			isActivated = false;
			acquiringLicense = false;
		}

		private static int GetExpectedTag()
		{
			return ExpectedTag;
		}

		private void RunLicenseWork(object sender, DoWorkEventArgs e)
		{
			// The array is built by GetLicense in the order context, type, instance,
			// allowExceptions; the indexes and casts here must follow that order.
			object[] args = (object[])e.Argument;

			LicenseContext context = args[0] as LicenseContext;
			Type type = args[1] as Type;
			object instance = args[2];
			bool allowExceptions = (bool)args[3];

			lock (SyncLock)
			{
				// Runs on the worker thread; the returned licence reaches the completion handler
				// through e.Result.
				e.Result = CheckLicense(context, type, instance, allowExceptions, false, false, false, "", "", null, false, false, false);
			}
		}

		private void OnLicenseWorkCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			lock (SyncLock)
			{
				// Closes the check that GetLicense opened by setting Checking, once the background
				// pass has finished.
				LicenseSession.Manager.EndCheck();
			}
		}

		public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
		{
			// Marks a check as in progress on the shared session manager; EndCheck clears it on
			// the synchronous path below.
			LicenseSession.Manager.Checking = true;

			if (isLicensing)
			{
				return new PendingLicense(this, "");
			}

			isLicensing = true;

			bool runAsync = true;
			// Design-time hosts get a synchronous check so the designer receives the real result
			// rather than a pending placeholder.
			if (context != null && context.UsageMode == LicenseUsageMode.Designtime)
				runAsync = false;

			if (GetExpectedTag() != ExpectedTag)
			{
				if (runAsync)
				{
					BackgroundWorker worker = new BackgroundWorker();
					worker.DoWork += new DoWorkEventHandler(RunLicenseWork);
					worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(OnLicenseWorkCompleted);
					worker.RunWorkerAsync(new object[] { context, type, instance, allowExceptions });

					return new PendingLicense(this, "");
				}
			}

			License license = CheckLicense(context, type, instance, allowExceptions, false, false, false, "", "", null, false, false, false);
			// Cleared only after a check that returns; the PendingLicense path above leaves the
			// flag as it was.
			isLicensing = false;
			LicenseSession.Manager.EndCheck();

			return license;
		}

		internal static void InitializeLicense()
		{
			if (!isInitialized)
			{
				// Set before the check, so a failing or throwing check is not repeated on a later
				// call.
				isInitialized = true;
				lock (SyncLock)
				{
					// Passes true for the instance argument and for allowExceptions, so a failed
					// start-up check throws LicenseException to the caller.
					new LicenseGuard().CheckLicense(null, Type.GetTypeFromHandle(HandleResolver.ResolveTypeHandle(33554599)),
						true, true, false, false, false, "", "", null, false, false, false);
					LicenseSession.Manager.EndCheck();
				}
			}
		}

		internal static string GetLicenseDirectoryPath(string name)
		{
			string directory = ResolveLicenseDirectory(LicenseManager.CurrentContext);
			// For example, with assembly name App and name Grid this yields
			// <directory>\App.Security_Components_Grid.lpk.
			return string.Format(@"{0}\{1}.lpk", directory,
				(Type.GetTypeFromHandle(HandleResolver.ResolveTypeHandle(33554592)).Assembly.GetName().Name + ".Security" + "_Components" + "_" + name));
		}

		internal static string GetLicenseFilePath(string name)
		{
			string directory = ResolveLicenseDirectory(LicenseManager.CurrentContext);
			return string.Format(@"{0}\{1}.lic.xml", directory,
				(Type.GetTypeFromHandle(HandleResolver.ResolveTypeHandle(33554592)).Assembly.GetName().Name + ".Security" + "_Components" + "_" + name));
		}

		internal static string GetTempLicensePath(string name)
		{
			// Same file name as GetLicenseDirectoryPath, placed under the user's temporary folder
			// so it is found when the assembly folder holds no licence.
			return string.Format(@"{0}\{1}.lpk", Path.GetTempPath(),
				(Type.GetTypeFromHandle(HandleResolver.ResolveTypeHandle(33554592)).Assembly.GetName().Name + ".Security" + "_Components" + "_" + name));
		}

		internal static string ComputeHash(string s)
		{
			// Null and empty input both give an empty string without hashing.
			if (s == null || s.Length == 0)
				return string.Empty;
			// Encoding.Default is the machine's ANSI code page, so non-ASCII input can hash
			// differently on machines with other settings.
			byte[] b = Encoding.Default.GetBytes(s);
			byte[] hash = FeatureFlags.ComputeDigest(b);
			// BitConverter gives uppercase pairs such as "0A-FF"; removing the dashes leaves
			// "0AFF".
			return BitConverter.ToString(hash).Replace("-", "");
		}

		internal static string ResolveLicenseDirectory(LicenseContext context)
		{
			string path = null;

			// Design-time contexts can supply a type resolution service that knows where the
			// designer loaded the assembly from; that location wins when available.
			if (context != null)
			{
				ITypeResolutionService typeResolver =
					(ITypeResolutionService)context.GetService(typeof(ITypeResolutionService));
				if (typeResolver != null)
				{
					path =
						Path.GetDirectoryName(typeResolver.GetPathOfAssembly(
							Type.GetTypeFromHandle(HandleResolver.ResolveTypeHandle(33554592)).Assembly.GetName()));
				}
			}

			if (path != null)
				return path;

			path = Type.GetTypeFromHandle(HandleResolver.ResolveTypeHandle(33554592)).Assembly.CodeBase;

			if (path.StartsWith(@"file:///"))
			{
				path = path.Replace(@"file:///", "");
			}
			else
			{
				path = Type.GetTypeFromHandle(HandleResolver.ResolveTypeHandle(33554592)).Module.FullyQualifiedName;
			}
			return Path.GetDirectoryName(path);
		}

		internal void SeedRandom(int seed)
		{
			// Only the first word depends on the seed, so equal seeds give equal sequences on any
			// instance.
			rngX = (uint)seed;
			rngY = 842502087;
			rngZ = 3579807591;
			rngW = 273326509;
		}

		internal int NextRandom()
		{
			uint t = (rngX ^ (rngX << 11));
			rngX = rngY;
			rngY = rngZ;
			rngZ = rngW;
			// Xorshift step: the oldest word is mixed into the newest, and the other words shift
			// down one place.
			rngW = (rngW ^ (rngW >> 19) ^ (t ^ (t >> 8)));
			uint result = rngW & 0x7FFFFFFF;
			// Drops the single value 0x7FFFFFFF and draws again, so results range from 0 to
			// int.MaxValue - 1.
			if (result == 0x7FFFFFFF)
				return NextRandom();

			return (int)result;
		}

		internal int NextRandomBelow(int upperBound)
		{
			if (upperBound < 0)
				throw new Exception(@"The upperbound (exclusive) must be non-negative and cannot be " + upperBound.ToString() + ".");
			uint t = (rngX ^ (rngX << 11));
			rngX = rngY;
			rngY = rngZ;
			rngZ = rngW;
			// Steps the generator like NextRandom and scales its low 31 bits by 2^-31 to a
			// fraction below 1, then by upperBound. For example, with bound 10, a draw of
			// 0x40000000 gives 0.5 * 10 = 5. An upperBound of 0 always yields 0.
			return (int)(4.656612873077393E-10 * (0x7FFFFFFF & (int)(rngW = (rngW ^ (rngW >> 19) ^ (t ^ (t >> 8)))))
				* upperBound);
		}

		internal int NextRandomClamped(int lowerBound, int upperBound)
		{
			int result = NextRandomInRange(lowerBound, upperBound);
			// Guard for results outside the requested span; any such value is replaced by
			// upperBound.
			if (result < lowerBound || result > upperBound)
				return upperBound;

						return result;
		}

		/// <summary>
		/// One licence pass for the type. The licence is taken from licenseData, else from
		/// licensePath, else from the files GetLicenseDirectoryPath, GetLicenseFilePath and
		/// GetTempLicensePath name for licenseName (the type's name when empty). It counts only when
		/// its signature verifies and its settings load; it then becomes CurrentState and the session
		/// turns Valid. Otherwise the session turns NotFound (no licence) or Invalid, and the pass
		/// fails: LicenseException when allowExceptions is set, else null. The flags the pieces
		/// always pass as false (reserved1 to reserved6) have no use the callers show.
		/// </summary>
		internal License CheckLicense(LicenseContext context, Type type, object instance, bool allowExceptions,
			bool reserved1, bool reserved2, bool reserved3, string licenseName, string licensePath, byte[] licenseData,
			bool reserved4, bool reserved5, bool reserved6)
		{
			LicenseSession session = LicenseSession.Manager.GetCurrent();
			// Stays Inbuilt when the caller supplied licenseData; becomes HDD only when a file is
			// read.
			KeySource source = KeySource.Inbuilt;
			byte[] data = licenseData;
			if (data == null)
			{
				if (string.IsNullOrEmpty(licenseName))
				{
					licenseName = (type != null) ? type.Name : "";
				}
				List<string> candidates = new List<string>();
				// An explicit path is tried before the derived ones; the first candidate that
				// exists is the only one read.
				if (!string.IsNullOrEmpty(licensePath))
				{
					candidates.Add(licensePath);
				}
				// If building a derived path throws, the candidates already added are still tried.
				try
				{
					candidates.Add(GetLicenseDirectoryPath(licenseName));
					candidates.Add(GetLicenseFilePath(licenseName));
					candidates.Add(GetTempLicensePath(licenseName));
				}
				catch
				{
				}
				foreach (string candidate in candidates)
				{
					try
					{
						// A file that exists but fails to load is skipped, and the next candidate
						// is tried.
						if (File.Exists(candidate))
						{
							data = LoadFileBytes(candidate);
							source = KeySource.HDD;
							break;
						}
					}
					catch
					{
					}
				}
			}
			if (data != null)
			{
				LicenseDecoder decoder = new LicenseDecoder();
				// The && means settings are loaded only from data whose signature has already
				// verified.
				if (LicenseDecoder.ValidateLicense(data) && decoder.LoadSettings(data))
				{
					CurrentState = decoder;
					session.SetKeySource(source);
					session.SetState(LicenseState.Valid);
					return new PendingLicense(this, "");
				}
				session.SetState(LicenseState.Invalid);
			}
			else
			{
				session.SetState(LicenseState.NotFound);
			}
			CurrentState = null;
			if (allowExceptions)
			{
				throw new LicenseException(type, instance, "No valid licence was found for " + ((type != null) ? type.FullName : "the product") + ".");
			}
			return null;
		}

		/// <summary>
		/// Copies the trial counters into the current session and, when persist is set, records the
		/// session state with the licence's key source.
		/// </summary>
		private static void SaveCounters(ref TrialCounters state, Type type, bool persist, byte[] extra)
		{
			LicenseSession session = LicenseSession.Manager.GetCurrent();
			session.SetRunCount(state.runCount);
			session.SetUsedDays(state.usedDays);
			if (persist)
			{
				if (session.GetKeySource() == KeySource.ExternalAssembly)
				{
					session.SaveToAssembly(session.GetState());
				}
				else
				{
					session.SaveToDisk(session.GetState());
				}
			}
		}

		/// <summary>
		/// A value from lowerBound to upperBound, both included.
		/// </summary>
		internal int NextRandomInRange(int lowerBound, int upperBound)
		{
			if (upperBound < lowerBound)
				return upperBound;
			// Computed in long so a span such as int.MinValue to int.MaxValue does not overflow.
			// For example, 5 to 7 gives range 3 and results 5, 6 or 7.
			long range = (long)upperBound - lowerBound + 1;
			// Spans wider than int.MaxValue add a full NextRandom draw to lowerBound instead of
			// scaling.
			if (range > int.MaxValue)
				return (int)(lowerBound + (long)NextRandom());
			return (int)(lowerBound + NextRandomBelow((int)range));
		}

		internal static void ShowMessage(string text)
		{
			try
			{
				System.Windows.Forms.MessageBox.Show(text, "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
			}
			catch
			{
				// Used when showing the message box throws, so the text still reaches the standard
				// error stream.
				Console.Error.WriteLine(text);
			}
		}

		/// <summary>
		/// True when count bytes of first from firstOffset equal those of second from secondOffset;
		/// false when either array is too short.
		/// </summary>
		internal static bool CompareBytes(byte[] first, byte[] second, int firstOffset, int secondOffset, int count)
		{
			// A count of 0 with two non-null arrays passes this check and returns true.
			if (first == null || second == null || first.Length < firstOffset + count || second.Length < secondOffset + count)
				return false;
			for (int i = 0; i < count; i++)
			{
				if (first[firstOffset + i] != second[secondOffset + i])
					return false;
			}
			return true;
		}

		internal static void SetAcquiringLicense(bool value)
		{
			// A plain static flag, read back by IsAcquiringLicense, with no locking of its own.
			acquiringLicense = value;
		}

		internal static bool IsAcquiringLicense()
		{
			return acquiringLicense;
		}
	}
}
