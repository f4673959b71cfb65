/*
 * Imports GetSystemMetrics, which returns the integer value of the metric at a SystemMetric index.
 */
using System.Runtime.InteropServices;

namespace Devart.Interop.Win32
{
	public static class User32
	{
		[DllImport("user32.dll", EntryPoint = "GetSystemMetrics")]
		public static extern int GetSystemMetrics(SystemMetric index);
	}
}
