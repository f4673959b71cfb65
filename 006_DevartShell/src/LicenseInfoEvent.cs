namespace Devart.Shell
{
	/// <summary>
	/// The licence's state changed.
	/// </summary>
	public class LicenseInfoEvent : CompositePresentationEvent<LicenseInfoEventArgs>
	{
	}
}
