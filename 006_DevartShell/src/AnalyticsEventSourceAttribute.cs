using System;
using System.ComponentModel.Composition;

namespace Devart.Shell
{
	/// <summary>
	/// Marks an IAnalyticsEventSource the analytics service starts: it exports the class under that contract.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AnalyticsEventSourceAttribute : ExportAttribute
	{
		public AnalyticsEventSourceAttribute ()
			: base(typeof(IAnalyticsEventSource))
		{
		}
	}
}
