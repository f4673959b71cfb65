using System;

namespace Devart.Shell
{
	/// <summary>
	/// Stand-in for the product's analytics service (its web back end and client libraries can't be had): it sends
	/// nothing; every event is dropped.
	/// </summary>
	public sealed class NoAnalyticsService : IAnalyticsService
	{
		public void Track (string eventName, object properties = null)
		{
		}

		public void TrackFeature (string featureName)
		{
		}

		public void TrackInternalError (Exception exception, object properties = null)
		{
		}
	}
}
