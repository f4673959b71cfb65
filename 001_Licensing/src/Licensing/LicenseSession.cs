using System;
using Devart.Shell;
using Licensing.Sources;

namespace Licensing
{
	/// <summary>
	/// The licence state the guard holds for this process: its state, where its key came from, the
	/// run and day counters, and what the licence grants. Manager gives the current session.
	/// </summary>
	internal class LicenseSession
	{
		internal static readonly SessionManager Manager = new SessionManager();

		private LicenseState state;
		private KeySource keySource;
		private int runCount;
		private int usedDays;
		private string edition;
		private string licenseType;
		private DateTime? expirationDate;
		private ILicenseOwner owner;
		private LicenseState? diskState;
		private LicenseState? assemblyState;

		/// <summary>
		/// Set while a detach from the licence server is under way; state changes then wait in
		/// PendingState instead of being saved.
		/// </summary>
		internal bool DetachRequested;

		internal LicenseState? PendingState;

		internal LicenseSession()
		{
			state = LicenseState.None;
			keySource = KeySource.Inbuilt;
		}

		internal LicenseState GetState()
		{
			return state;
		}

		internal void SetState(LicenseState value)
		{
			state = value;
		}

		internal KeySource GetKeySource()
		{
			return keySource;
		}

		internal void SetKeySource(KeySource value)
		{
			keySource = value;
		}

		/// <summary>
		/// Records the state that is kept with a licence read from disk.
		/// </summary>
		internal void SaveToDisk(LicenseState value)
		{
			diskState = value;
		}

		/// <summary>
		/// Records the state that is kept with a licence read from an external assembly.
		/// </summary>
		internal void SaveToAssembly(LicenseState value)
		{
			assemblyState = value;
		}

		internal LicenseState? GetSavedState()
		{
			return keySource == KeySource.ExternalAssembly ? assemblyState : diskState;
		}

		internal int GetRunCount()
		{
			return runCount;
		}

		internal void SetRunCount(int value)
		{
			runCount = value;
		}

		internal int GetUsedDays()
		{
			return usedDays;
		}

		internal void SetUsedDays(int value)
		{
			usedDays = value;
		}

		/// <summary>
		/// True only while the state is Valid or Trial.
		/// </summary>
		internal bool IsLicensed
		{
			get
			{
				return state == LicenseState.Valid || state == LicenseState.Trial;
			}
		}

		internal bool IsExpired
		{
			get
			{
				return state == LicenseState.Expired || state == LicenseState.HostExpired || state == LicenseState.Blocked || state == LicenseState.ServerTimeout;
			}
		}

		/// <summary>
		/// The edition code the licence grants ("Ent", "Pro"...), or null when there is none.
		/// </summary>
		internal string Edition
		{
			get
			{
				return IsLicensed ? edition : null;
			}
		}

		internal string LicenseType
		{
			get
			{
				return IsLicensed ? licenseType : null;
			}
		}

		internal DateTime? ExpirationDate
		{
			get
			{
				return expirationDate;
			}
		}

		internal ILicenseOwner Owner
		{
			get
			{
				return IsLicensed ? owner : null;
			}
		}

		/// <summary>
		/// For tests only, which start behind the licence check: sets the state and what the licence
		/// grants. The program never calls it; the check itself does not read it.
		/// </summary>
		internal void SetLicense(LicenseState value, string editionCode, string type = null, DateTime? expiration = null, ILicenseOwner licenseOwner = null)
		{
			state = value;
			edition = editionCode;
			licenseType = type;
			expirationDate = expiration;
			owner = licenseOwner;
		}

		/// <summary>
		/// Holds the current session and ends it.
		/// </summary>
		internal class SessionManager
		{
			private readonly object syncLock = new object();
			private LicenseSession current;

			/// <summary>
			/// Set when a licence pass starts; EndCheck clears it.
			/// </summary>
			internal bool Checking;

			internal LicenseSession GetCurrent()
			{
				lock (syncLock)
				{
					if (current == null)
					{
						current = new LicenseSession();
					}
					return current;
				}
			}

			internal void EndCheck()
			{
				Checking = false;
			}

			/// <summary>
			/// The licence no longer holds: a licensed session turns Invalid; other states stay.
			/// </summary>
			internal void Invalidate()
			{
				LicenseSession session = GetCurrent();
				if (session.IsLicensed)
				{
					session.SetState(LicenseState.Invalid);
				}
			}

			internal void RemoveClient(string sessionId)
			{
				LicenseGuard.ClientSession.RemoveSession(sessionId);
			}

			/// <summary>
			/// Stops the heartbeat and closes every licence-server session before the process ends.
			/// </summary>
			internal void Shutdown()
			{
				try
				{
					if (LicenseGuard.LicenseHeartbeat.Instance != null)
					{
						LicenseGuard.LicenseHeartbeat.Instance.StopHeartbeat();
					}
					LicenseGuard.ClientSession.DisposeAll();
					LicenseGuard.ClientSession.CloseAll();
				}
				catch
				{
				}
			}

			/// <summary>
			/// For tests only: replaces the current session with one in the given state and edition
			/// (for example LicenseState.Valid and "Ent"), its owner holding the licence number given
			/// and an e-mail made from it, as a licence's owner has (no owner without a number). The
			/// program never calls it.
			/// </summary>
			internal LicenseSession SetCurrentState(LicenseState value, string editionCode, string ownerLicenseNumber = null)
			{
				LicenseSession session = new LicenseSession();
				session.SetLicense(value, editionCode, licenseOwner: ownerLicenseNumber == null ? null : new LicenseOwner(null, ownerLicenseNumber.ToLowerInvariant() + "@example.com", ownerLicenseNumber));
				lock (syncLock)
				{
					current = session;
				}
				return session;
			}

			/// <summary>
			/// For tests only: drops the current session, so the next GetCurrent starts unlicensed.
			/// </summary>
			internal void Reset()
			{
				lock (syncLock)
				{
					current = null;
				}
			}
		}
	}
}
