namespace Devart.Shell
{
	/// <summary>
	/// Names one subscription to an event, so that subscription alone can be ended.
	/// </summary>
	public sealed class SubscriptionToken
	{
	}
}
