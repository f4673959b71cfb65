/*
 * Reports named events, feature use and internal errors; each event or error may carry optional
 * properties, which default to null.
 */
using System;

namespace Devart.Shell
{
	public interface IAnalyticsService
	{
		void Track(string eventName, object properties = null);

		void TrackFeature(string featureName);

		void TrackInternalError(Exception exception, object properties = null);
	}
}
