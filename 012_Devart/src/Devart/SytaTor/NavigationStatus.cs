/*
 * The outcome of a navigation request: success or error.
 */
namespace Devart.SytaTor
{
	public enum NavigationStatus
	{
		Success,
		Error
	}
}
