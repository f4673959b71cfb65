using System;
using System.Runtime.InteropServices;

namespace Devart.SytaTor.Common
{
	/// <summary>
	/// Calls into Windows.
	/// </summary>
	internal static class UnsafeNativeMethods
	{
		[DllImport("kernel32.dll", EntryPoint = "GetConsoleWindow")]
		private static extern IntPtr NativeGetConsoleWindow();

		/// <summary>
		/// The window of the process's console; IntPtr.Zero where there is none, or the system is not Windows.
		/// </summary>
		public static IntPtr GetConsoleWindow()
		{
			if (Environment.OSVersion.Platform != PlatformID.Win32NT)
				return IntPtr.Zero;
			try
			{
				return NativeGetConsoleWindow();
			}
			catch (DllNotFoundException)
			{
				return IntPtr.Zero;
			}
			catch (EntryPointNotFoundException)
			{
				return IntPtr.Zero;
			}
		}
	}
}
