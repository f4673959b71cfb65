/*
 * Indices for User32.GetSystemMetrics; only SM_SERVERR2 is listed.
 */
namespace Devart.Interop.Win32
{
	public enum SystemMetric
	{
		SM_SERVERR2 = 89
	}
}
