/*
 * Collects usage events and forwards them to one of three backends chosen at runtime:
 * SegmentStatistics, SegmentStatisticsFree or NullStatistics, all behind
 * IAnalyticsServiceInternal. AnalyticService.Load reads the enabled flag from the "Shell" option
 * group, subscribes to license and option changes, and starts each exported IAnalyticsEventSource.
 * Until a backend exists, tracking calls are buffered under a lock and replayed in order once
 * InitializeTarget creates it. License events decide when the backend starts and resend license
 * details when the license number changes. EnvironmentInfoSource builds the launch payload from
 * shell, processor, memory and monitor data.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using Devart.SytaTor.Analytics;
using Devart.SytaTor.Core.Analytics;
using Devart.Shell;
using Devart.Shell.Common;
using Devart.Shell.Common.Utils;
using Devart.Shell.Core.Interfaces.Services;
using Devart.Windows;

using AnalyticsService = Devart.SytaTor.ProductAnalytics.Client.AnalyticsService;

namespace Devart.SytaTor.Core.Analytics
{
	// ReSharper disable once HollowTypeName
	internal interface IAnalyticsServiceInternal :
		IDisposable
	{
		/// <summary>
		/// Backend contract that AnalyticService forwards to; each implementation decides which
		/// calls actually send data.
		/// </summary>
		void Track(string eventName, object properties = null);

		void Track(Exception exception, object properties = null);

		void TrackFeature(string featureName);

		void TrackInternalError(Exception exception, object properties = null);

		void TrackInstall();

		void TrackClose();
	}

	// ReSharper disable once HollowTypeName
	internal sealed class AnalyticService : IAnalyticsService,
		IDisposable
	{
		/// <summary>
		/// Both services are resolved lazily so Dispose can tell from IsValueCreated whether
		/// anything was subscribed to them.
		/// </summary>
		private Lazy<IEventsService> _storedEvents = new Lazy<IEventsService>(() => ServiceManager.GetService<IEventsService>());
		private Lazy<IOptionService> _storedOptions = new Lazy<IOptionService>(() => ServiceManager.GetService<IOptionService>());

		private readonly object _lockObject = new object();
		/// <summary>
		/// Actions recorded while no backend exists; created in Load and set to null after
		/// InitializeTarget replays them.
		/// </summary>
		private List<Action> _enqueuedActions;
		private ILicenseInfo _licenseInfo;
		private List<IAnalyticsEventSource> _sources;
		/// <summary>
		/// Null until InitializeTarget runs, or NullStatistics from the start when product info
		/// carries no license data; so it stays null only when _licenseInfo is set, which
		/// InitializeTarget relies on to read the edition.
		/// </summary>
		private IAnalyticsServiceInternal _target;
		/// <summary>
		/// License number last sent by TrackLicense; null until the first send.
		/// </summary>
		private string _lastStoredLicenseNumber;
		/// <summary>
		/// Null until decided: false for VsPackage hosts, true once a license event reports an
		/// owner with an invalid status before any license was sent.
		/// </summary>
		private bool? _setFreeEdition;

		public void Dispose()
		{
			// _sources is set only by a full Load, so a repeated Dispose or one after an early
			// return from Load skips this block.
			if (_sources != null)
			{
				_sources.ForEach(f => f.Stop());
				_sources = null;

				if (_target != null)
				{
					// With a backend present and analytics enabled, Enqueue runs TrackClose at
					// once, before the backend is disposed; when disabled nothing is sent.
					Enqueue(() => _target.TrackClose());
					_target.Dispose();
					_target = null;
				}
			}
			// Checking IsValueCreated avoids resolving a service here just to unsubscribe from it.
			if (_storedEvents.IsValueCreated)
			{
				EventsService.GetEvent<LicenseInfoEvent>().Unsubscribe(_licenseInfo_LicenseInfoChanged);
			}
			if (_storedOptions.IsValueCreated)
			{
				OptionService.OptionsChanged -= OptionService_OptionsChanged;
			}
		}

		public bool Enabled { get; private set; }

		private IEventsService EventsService => _storedEvents.Value;
		private IOptionService OptionService => _storedOptions.Value;

		public void Load()
		{
			// When the feature is unavailable, Enabled stays false and no buffer is created;
			// Enqueue then drops every call before touching the buffer.
			if (!ServiceManager.Features.IsAvailable("Analytics"))
			{
				Enabled = false;
				return;
			}

			_enqueuedActions = new List<Action>();

			if (ServiceManager.Shell.IdeType == IdeType.VsPackage)
			{
				_setFreeEdition = false;
			}

			// postpone starting
			var shell = ServiceManager.Shell;
			// Licensed products defer the backend until a license event arrives; other products
			// get NullStatistics at once, so their calls go straight to debug output.
			if (shell.ProductInfo is ILicenseInfo info)
			{
				_licenseInfo = info;
				EventsService.GetEvent<LicenseInfoEvent>().Subscribe(_licenseInfo_LicenseInfoChanged);
			}
			else
			{
				_target = new NullStatistics();
			}

			UpdateEnabled(OptionService.GetOptionGroup("Shell"));
			OptionService.OptionsChanged += OptionService_OptionsChanged;

			_sources = new List<IAnalyticsEventSource>();
			_sources.AddRange(GetExports<IAnalyticsEventSource>());
			_sources?.ForEach(f => f.Start());
		}

		public void Unload()
		{
			Dispose();
		}

		private void Enqueue(Action action)
		{
			// Calls made while disabled are discarded, not buffered.
			if (Enabled)
			{
				// Paired with the lock in InitializeTarget, so an action is either buffered before
				// the replay or run after the backend is set, never added to a list already
				// replayed. The lock is reentrant, which lets TrackLicense call back into Enqueue
				// from inside InitializeTarget.
				lock (_lockObject)
				{
					if (_target != null)
					{
						action.Invoke();
						return;
					}

					_enqueuedActions.Add(action);
				}
			}
		}

		public void Track(string eventName, object properties = null)
		{
			// The lambda reads _target when it runs, so buffered calls use the backend created
			// later.
			Enqueue(() => _target.Track(eventName, properties));
		}

		public void Track(Exception exception, object properties = null)
		{
			Enqueue(() => _target.Track(exception, properties: properties));
		}

		public void TrackFeature(string featureName)
		{
			Enqueue(() => _target.TrackFeature(featureName));
		}

		public void TrackInternalError(Exception exception, object properties = null)
		{
			Enqueue(() => _target.TrackInternalError(exception, properties));
		}

		/// <summary>
		/// Instantiates each export definition of T by type name with a parameterless constructor.
		/// A type that cannot be found or built makes Activator throw; that exception is logged and
		/// the export skipped, so the result can be shorter than the definitions.
		/// </summary>
		private IEnumerable<T> GetExports<T>()
		{
			var result = new List<T>();
			var mefService = ServiceManager.GetService<IMefService>();
			if (mefService != null)
			{
				foreach (var exportDef in mefService.Exports.GetExportDefinitions<T>() ?? Enumerable.Empty<IExportDefinition>())
				{
					var type = Type.GetType(exportDef.Type);
					try
					{
						result.Add((T)Activator.CreateInstance(type));
					}
					catch (Exception ex)
					{
						Tracer.WriteException(ex);
					}
				}
			}

			return result;
		}

		private void _licenseInfo_LicenseInfoChanged(LicenseInfoEventArgs args)
		{
			// Runs before the Enabled check so the free-edition decision is made even while
			// analytics is off; it is set once, only if undecided, nothing has been sent, an owner
			// exists and the status is invalid.
			if (!_setFreeEdition.HasValue && _lastStoredLicenseNumber == null && _licenseInfo.Owner != null && !args.StatusValid)
			{
				_setFreeEdition = true;
			}

			if (!Enabled)
				return;

			// The backend is not started yet when an owner exists, no license was sent and a
			// restart is needed; when there is no owner and the session is not ending; or when the
			// free edition is flagged and the status is invalid.
			if ((_licenseInfo.Owner != null && _lastStoredLicenseNumber == null && args.NeedRestart) ||
				((_licenseInfo.Owner == null && !args.IsTerminating) || (_setFreeEdition.GetValueOrDefault() && !args.StatusValid)))
			{
				return;
			}

			// Captured before InitializeTarget: a new backend already sends the license with
			// force, while an existing one resends it only if the license number changed.
			bool trackLicense = _target != null;
			InitializeTarget();
			if (trackLicense)
				TrackLicense(false);
			// A terminating license shuts analytics down after the final license data is sent.
			if (args.IsTerminating)
				Unload();
		}

		private void OptionService_OptionsChanged(object sender, OptionsChangedEventArgs args)
		{
			if (args.OptionGroupId == "Shell")
			{
				var wasEnabled = Enabled;
				UpdateEnabled(args.OptionGroup);
				// Turning analytics on starts the backend, which replays any buffered calls, then
				// records the change through Enqueue.
				if (Enabled && !wasEnabled)
				{
					InitializeTarget();
					TrackFeature("Analytics.Enabled");
				}
				else if (!Enabled && wasEnabled)
				{
					// Enabled is already false here, so the backend is called directly because
					// Enqueue would drop the call; with no backend yet, nothing is sent.
					_target?.TrackFeature("Analytics.Disabled");
				}
			}
		}

		private void InitializeTarget()
		{
			lock (_lockObject)
			{
				if (_target == null)
				{
					// An edition of "Exp" selects SegmentStatisticsFree; any other edition selects
					// SegmentStatistics.
					_target = _licenseInfo.Edition == "Exp"
						? (IAnalyticsServiceInternal) new SegmentStatisticsFree()
						: new SegmentStatistics();

					// Order: launch data first, then license details (sent at once because _target
					// is now set), then buffered calls in the order they were made.
					_target.TrackInstall();
					TrackLicense(true);

					foreach (var act in _enqueuedActions)
						act.Invoke();

					// Later calls see a non-null _target in Enqueue and never reach the cleared
					// list.
					_enqueuedActions = null;
				}
			}
		}

		private void UpdateEnabled(IOptionGroup option)
		{
			// False when the group is missing or lacks the option; otherwise the stored value,
			// which must be a bool.
			Enabled = option != null && option.IsOptionSupported("AnalyticsEnabled") &&
					  (bool)option.GetValue("AnalyticsEnabled");
		}

		private void TrackLicense(bool forceSend)
		{
			// Example: last sent "A", the owner now has "B": the numbers differ, so "B" is stored
			// and sent; a second call with "B" sends nothing unless forced.
			if (forceSend || _lastStoredLicenseNumber != _licenseInfo.Owner?.LicenseNumber)
			{
				_lastStoredLicenseNumber = _licenseInfo.Owner?.LicenseNumber;
				// A missing expiration is sent as an empty string; the date uses invariant culture
				// so its text does not depend on the user's locale.
				var expirationDate = _licenseInfo.ExpirationDate.HasValue ? _licenseInfo.ExpirationDate.Value.ToString(CultureInfo.InvariantCulture) : string.Empty;
				Track("FullLicenseInfo", new
				{
					AnalyticsLicenseType = _licenseInfo.AnalyticsLicenseType,
					LicenseKey = _lastStoredLicenseNumber,
					Edition = _licenseInfo.Edition,
					_licenseInfo.HardwareId,
					ExpirationDate = expirationDate
				});
			}
		}
	}

	// ReSharper disable once HollowTypeName
	internal sealed class SegmentStatisticsFree : IAnalyticsServiceInternal
	{
		/// <summary>
		/// Backend on the ProductAnalytics client; it forwards events, close and launch, and does
		/// nothing for exceptions, features and internal errors.
		/// </summary>
		private readonly AnalyticsService _segment;

		public SegmentStatisticsFree()
		{
			// The client is created with both constructor arguments null and loaded at once, so it
			// is ready when InitializeTarget calls TrackInstall.
			_segment = new AnalyticsService(null,null);

			_segment.Load();
		}

		public void Dispose()
		{
			_segment.Dispose();
		}

		public void Track(string eventName, object properties = null)
		{
			_segment.Track(eventName, properties);
		}

		public void TrackClose()
		{
			_segment.TrackClose();
		}

		public void Track(Exception exception, object properties = null)
		{
		}

		public void TrackFeature(string featureName)
		{
		}

		public void TrackInternalError(Exception exception, object properties = null)
		{
		}

		public void TrackInstall()
		{
			// Launch data is computed by EnvironmentInfoSource when the client calls GetData, not
			// when the source is created.
			_segment.TrackLaunch(new Devart.SytaTor.ProductAnalytics.Client.IAnalyticsStartupDataSource[]{new AnalyticsStartupDataSource(new EnvironmentInfoSource().GetData)});
		}

		private class AnalyticsStartupDataSource : Devart.SytaTor.ProductAnalytics.Client.IAnalyticsStartupDataSource
		{
			/// <summary>
			/// Wraps a delegate so the environment snapshot is taken on each GetData call.
			/// </summary>
			private readonly Func<object> _getData;
			public AnalyticsStartupDataSource(Func<object> getData)
			{
				_getData = getData;
			}

			public object GetData()
			{
				return _getData.Invoke();
			}
		}
	}

	// ReSharper disable once HollowTypeName
	internal sealed class NullStatistics : IAnalyticsServiceInternal
	{
		public void Dispose()
		{
		}

		/// <summary>
		/// Writes to debug output only; properties are rendered with ToString, which for an
		/// anonymous object lists its members.
		/// </summary>
		public void Track(string eventName, object properties = null)
		{
			Track($"{eventName} ({properties})");
		}

		public void TrackClose()
		{
			Track("TrackClose");
		}

		public void Track(Exception exception, object properties = null)
		{
		}

		public void TrackFeature(string featureName)
		{
			Track($"TrackFeature ({featureName})");
		}

		public void TrackInternalError(Exception exception, object properties = null)
		{
			Track($"TrackInternalError ({exception.Message})");
		}

		public void TrackInstall()
		{
			// Builds the environment payload and writes its text form to debug output.
			Track($"TrackLaunch ({new EnvironmentInfoSource().GetData()})");
		}

		private void Track(string name)
		{
			System.Diagnostics.Debug.WriteLine(name);
		}
	}

	// ReSharper disable once HollowTypeName
	internal sealed class SegmentStatistics : IAnalyticsServiceInternal
	{
		/// <summary>
		/// Backend on the Devart.SytaTor.Analytics client, forwarding every call unchanged.
		/// </summary>
		private readonly Devart.SytaTor.Analytics.AnalyticsService _segment;

		public SegmentStatistics()
		{
			_segment = new Devart.SytaTor.Analytics.AnalyticsService();
			// The client is loaded with a value read by name from the shell configuration.
			_segment.Load(ServiceManager.Shell.GetConfigurationSetting("segmentWriteKey"));
		}

		public void Dispose()
		{
			_segment.Dispose();
		}

		public void Track(string eventName, object properties = null)
		{
			_segment.Track(eventName, properties);
		}

		public void TrackClose()
		{
			_segment.TrackClose();
		}

		public void Track(Exception exception, object properties = null)
		{
			_segment.Track(exception, properties);
		}

		public void TrackFeature(string featureName)
		{
			_segment.TrackFeature(featureName);
		}

		public void TrackInternalError(Exception exception, object properties = null)
		{
			_segment.TrackInternalError(exception, properties);
		}

		public void TrackInstall()
		{
			_segment.TrackLaunch(new [] {new AnalyticsStartupDataSource(new EnvironmentInfoSource().GetData)});
		}

		private class AnalyticsStartupDataSource : IAnalyticsStartupDataSource
		{
			private readonly Func<object> _getData;
			public AnalyticsStartupDataSource(Func<object> getData)
			{
				_getData = getData;
			}

			public object GetData()
			{
				return _getData.Invoke();
			}
		}
	}

	internal class EnvironmentInfoSource
	{
		/// <summary>
		/// Builds an anonymous snapshot of product, host and hardware; both real backends and
		/// NullStatistics request it at launch.
		/// </summary>
		public object GetData()
		{
			var shell = ServiceManager.Shell;
			var product = shell.ProductInfo;
			var processorInfo = GetProcessorInfo();
			// Only available memory is used; the other two outputs are ignored.
			WinUtils.GetAvailableMemory(out var availableMemory, out var dummy1, out var dummy2);
			var monitorsFromOs = GetMonitorsFromOs();

			// Ide is the numeric IdeType value; Scaling is a rounded percentage, so a scale factor
			// of 1.25 becomes 125.
			return new
			{
				Product = product.GetString("AnalyticsProduct"),
				Provider = product.GetString("AnalyticsProvider"),
				Language = shell.Culture.TwoLetterISOLanguageName,
				Build = product.BuildType.ToString(),
				Version = product.Version.ToString(),
				Ide = (int)shell.IdeType,
				IsX86 = shell.IsX86,
				Scaling = (int)Math.Round(WinUtils.ScaleFactor * 100),
				OsName = Devart.Windows.Environment.OperatingSystem.Local.Name,
				ProcessorName = processorInfo.name,
				ProcessorArch = processorInfo.arch,
				Processors = processorInfo.numberOfProcessors,
				MonitorsCnt = monitorsFromOs.Count,
				Monitors = monitorsFromOs,
				AvailableMemoryBytes = availableMemory
			};
		}

		/// <summary>
		/// Maps each screen to "WIDTHxHEIGHT" under Screen_&lt;index&gt;, and the primary screen
		/// also under PrimaryScreen. Example: two screens with the primary first give keys
		/// PrimaryScreen, Screen_0 and Screen_1, so MonitorsCnt is 3.
		/// </summary>
		private static Dictionary<string, string> GetMonitorsFromOs()
		{
			var monitors = new Dictionary<string, string>();

			var screens = System.Windows.Forms.Screen.AllScreens;

			for (var i = 0; i < screens.Length; i++)
			{
				var screen = screens[i];
				var resolution = $"{screen.Bounds.Width}x{screen.Bounds.Height}";
				if (screen == System.Windows.Forms.Screen.PrimaryScreen)
				{
					monitors["PrimaryScreen"] = resolution;
				}

				monitors["Screen_" + i] = resolution;
			}

			return monitors;
		}

		/// <summary>
		/// Returns true only for a 32-bit process (pointer size 4) on OS version 5.1 or later when
		/// IsWow64Process reports it; a 64-bit process always gets false.
		/// </summary>
		private static bool IsWow64()
		{
			// default OS process architecture
			bool iswow64 = false;

			// if it's x86, check if it's really an x86 or Wow64
			if (IntPtr.Size == 4)
			{
				var osVersion = System.Environment.OSVersion.Version;
				if (osVersion.Major > 5 || (osVersion.Major == 5 && osVersion.Minor >= 1))
					Devart.Common.UnsafeNativeMethods.IsWow64Process(System.Diagnostics.Process.GetCurrentProcess().Handle, ref iswow64);
			}

			return iswow64;
		}

		/// <summary>
		/// The table index is the architecture code: 0 gives "intel", 9 gives "amd64". Codes past
		/// its 11 entries are sent as their number, ushort.MaxValue as "Unknown"; any exception
		/// yields "Unknown" name and architecture with 0 processors.
		/// </summary>
		private static (string name, string arch, int numberOfProcessors) GetProcessorInfo()
		{
			var processorArch =
				new[] { "intel", "mips", "alpha", "ppc", "shx", "arm", "ia64", "alpha64", "msil", "amd64", "ia32_on_win64" };

			try
			{
				var processorName = GetProcessorName();
				WinUtils.GetInfo(out var info, IsWow64());
				var numberOfProcessors = info.dwNumberOfProcessors;

				var result =
						info.wProcessorArchitecture >= 0 && info.wProcessorArchitecture < processorArch.Length
						? (processorName, processorArch[info.wProcessorArchitecture], numberOfProcessors)
						: (info.wProcessorArchitecture == ushort.MaxValue
						? (processorName, "Unknown", numberOfProcessors)
						: (processorName, info.wProcessorArchitecture.ToString(), numberOfProcessors));
				return result;
			}
			catch { }

			return ("Unknown", "Unknown", 0);
		}
		/// <summary>
		/// Walks the CentralProcessor subkeys "0", "1" and onward and returns the first
		/// ProcessorNameString found. A subkey without that value moves on to the next index; the
		/// first missing subkey or a missing parent key yields "Unknown".
		/// </summary>
		private static string GetProcessorName()
		{
			using (var processorLevel = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"HARDWARE\DESCRIPTION\System\CentralProcessor"))
			{
				if (processorLevel != null)
				{
					var estimatedMhzIndex = 0;
					while (true)
					{
						using (var estimatedMhzKey = processorLevel.OpenSubKey(estimatedMhzIndex.ToString()))
						{
							if (estimatedMhzKey != null)
							{
								var nameValue = estimatedMhzKey.GetValue("ProcessorNameString") as string;
								if (nameValue != null)
								{
									return nameValue;
								}
							}
							else
							{
								break;
							}
						}
						estimatedMhzIndex++;
					}
				}
			}

			return "Unknown";
		}
	}
}
