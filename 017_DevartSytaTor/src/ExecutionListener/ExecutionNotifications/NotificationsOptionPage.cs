/*
 * Registers one shared notifications options page under two configurations, selected by feature
 * name: an add-in page ordered third, and a studio page under Documents ordered seventy.
 */
using Devart.Shell;

namespace Devart.SytaTor.ExecutionListener.ExecutionNotifications
{
	/// <summary>
	/// Both classes share the Id "Notifications" and differ only in their registration attributes.
	/// </summary>
	[OptionPage(
		Id = "Notifications",
		Name = "NotificationsOptionsPage",
		Resource = typeof(ExecutionWarningsSR),
		Order = 3,
		Feature = "SqlCompleteAddinNotificationsOptionsPage")]
	internal class AddinNotificationsOptionsPage : NotificationsOptionsPage
	{
	}

	/// <summary>
	/// Besides Documents, this variant is also tagged for the environment page category.
	/// </summary>
	[EnvironmentOptionPageCategory]
	[DocumentsOptionPageCategory]
	[OptionPage(Id = "Notifications", Category = "Documents",
	    Name = "NotificationsOptionsPage",
		Resource = typeof(ExecutionWarningsSR),
		Order = 70,
		Feature = "NotificationsOptionsPage")]
	internal class StudioNotificationsOptionsPage : NotificationsOptionsPage
	{
	}
}
