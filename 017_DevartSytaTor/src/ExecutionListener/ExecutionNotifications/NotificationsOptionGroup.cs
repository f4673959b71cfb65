/*
 * Persisted option group for execution notifications, holding two on/off switches and two integer
 * settings whose defaults come from the DefaultValue attributes.
 */
using System.ComponentModel;
using Devart.Shell;
using Devart.Shell.Common.OptionGroup;

namespace Devart.SytaTor.ExecutionListener.ExecutionNotifications
{
	[OptionGroup(Name = "ExecutionNotificationsOptions"),
	 CategoryInfo("General", typeof(GlossaryRes), "General", 18)]
	public class NotificationsOptionGroup : OptionGroup
	{
		/// <summary>
		/// Defaults to true, so notifications are on until the user turns them off.
		/// </summary>
		[DefaultValue(true), Persistent]
		public bool EnableNotifications;

		[DefaultValue(10), Persistent]
		public int NotificationsMinTime;

		[DefaultValue(7), Persistent]
		public int NotificationsDuration;

		[DefaultValue(true), Persistent]
		public bool EnableTransactionReminder;
	}
}
