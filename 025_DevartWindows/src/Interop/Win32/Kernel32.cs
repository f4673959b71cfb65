/*
 * Imports the kernel32 functions that load a native library, look up an exported function in it
 * and free the module. LoadLibrary wraps the private import and turns the two interop exceptions
 * into the same zero handle that a failed load returns.
 */
using System;
using System.Runtime.InteropServices;

namespace Devart.Interop.Win32
{
	public static class Kernel32
	{
		[DllImport("kernel32.dll", EntryPoint = "LoadLibrary", CharSet = CharSet.Unicode, SetLastError = true)]
		private static extern IntPtr NativeLoadLibrary(string fileName);

		/// <summary>
		/// This uses Ansi because export names are single-byte strings and GetProcAddress has no
		/// Unicode form.
		/// </summary>
		[DllImport("kernel32.dll", EntryPoint = "GetProcAddress", CharSet = CharSet.Ansi, SetLastError = true)]
		public static extern IntPtr GetProcAddress(IntPtr module, string procName);

		[DllImport("kernel32.dll", EntryPoint = "FreeLibrary", SetLastError = true)]
		public static extern bool FreeLibrary(IntPtr module);

		/// <summary>
		/// Returns IntPtr.Zero where the library can't be loaded, kernel32 itself included.
		/// </summary>
		public static IntPtr LoadLibrary(string fileName)
		{
			try
			{
				return NativeLoadLibrary(fileName);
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
