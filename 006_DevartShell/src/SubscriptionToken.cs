namespace Devart.Shell
{
	/// <summary>
	/// Names one subscription to a CompositePresentationEvent, so it can be ended without the delegate that made it.
	/// </summary>
	public sealed class SubscriptionToken
	{
	}
}
