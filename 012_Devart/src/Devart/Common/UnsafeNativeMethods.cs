using System;
using System.Runtime.InteropServices;

namespace Devart.Common
{
	/// <summary>
	/// Windows API calls of the program's own windows and process.
	/// </summary>
	internal static class UnsafeNativeMethods
	{
		[DllImport("kernel32.dll", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool IsWow64Process(IntPtr process, [MarshalAs(UnmanagedType.Bool)] ref bool wow64Process);

		[DllImport("user32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool ShowWindow(IntPtr window, int command);
	}
}
