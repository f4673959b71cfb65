using System;
using System.Runtime.InteropServices;

namespace Devart.Interop.Win32
{
	public static class Ntdll
	{
		[DllImport("ntdll.dll", EntryPoint = "RtlGetVersion")]
		private static extern int NativeRtlGetVersion(ref RTL_OSVERSIONINFOEX versionInfo);

		/// <summary>
		/// Where there is no ntdll (Mono on another system), the runtime's own version of the system is reported, as a workstation.
		/// </summary>
		public static int RtlGetVersion(ref RTL_OSVERSIONINFOEX versionInfo)
		{
			try
			{
				return NativeRtlGetVersion(ref versionInfo);
			}
			catch (DllNotFoundException)
			{
			}
			catch (EntryPointNotFoundException)
			{
			}
			OperatingSystem system = System.Environment.OSVersion;
			versionInfo.dwMajorVersion = (uint)system.Version.Major;
			versionInfo.dwMinorVersion = (uint)system.Version.Minor;
			versionInfo.dwBuildNumber = (uint)Math.Max(0, system.Version.Build);
			versionInfo.dwPlatformId = (uint)system.Platform;
			versionInfo.szCSDVersion = system.ServicePack;
			versionInfo.wProductType = 1;
			return 0;
		}
	}
}
