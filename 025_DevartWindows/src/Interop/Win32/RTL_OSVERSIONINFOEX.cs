/*
 * Sequential Unicode layout of the native version structure: szCSDVersion marshals as 128 inline
 * UTF-16 characters. dwOSVersionInfoSize must hold Marshal.SizeOf of this struct before
 * RtlGetVersion reads it.
 */
using System.Runtime.InteropServices;

namespace Devart.Interop.Win32
{
	/// <summary>
	/// The OSVERSIONINFOEXW structure RtlGetVersion fills.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	public struct RTL_OSVERSIONINFOEX
	{
		public int dwOSVersionInfoSize;
		public uint dwMajorVersion;
		public uint dwMinorVersion;
		public uint dwBuildNumber;
		public uint dwPlatformId;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
		public string szCSDVersion;
		public ushort wServicePackMajor;
		public ushort wServicePackMinor;
		public ushort wSuiteMask;
		public byte wProductType;
		public byte wReserved;
	}
}
