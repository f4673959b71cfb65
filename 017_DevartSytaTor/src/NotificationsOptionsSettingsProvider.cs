/*
 * Exposes the ExecutionNotificationsOptions group as a user settings category under Documents,
 * with caption and description taken from ExecutionWarningsSR and tied to the
 * NotificationsOptionsPage feature. The class adds nothing to UserSettingsProvider.
 */
using Devart.Shell;
using Devart.Shell.Common;
using System.Runtime.CompilerServices;

[OptionsUserSettingsCategoryAttribute]
[UserSettingsOptionAttribute("ExecutionNotificationsOptions",
	Category = "Documents",
	Name = "UserSettings_NotificationsCaption",
	Description = "UserSettings_NotificationsDescription",
	Resource = typeof(Devart.SytaTor.ExecutionWarningsSR))]
[UserSettingsProviderAttribute(Feature = "NotificationsOptionsPage")]
internal class NotificationsOptionsSettingsProvider : UserSettingsProvider
{
	[MethodImpl(MethodImplOptions.NoInlining)]
	public NotificationsOptionsSettingsProvider()
	{
	}
}
