using System;

namespace Devart.Shell
{
	/// <summary>
	/// Marks an IAnalyticsEventSource the analytics module starts.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AnalyticsEventSourceAttribute : Attribute
	{
	}
}
