using Devart.Shell;
using Devart.Shell.Studio;

namespace Devart.SytaTor.Shell
{
	[UserSettingsProvider]
	[UserSettingsOption(
		"WindowLayouts", Category = "General",
		Name = "UserSettings_WindowLayoutsCaption",
		Description = "UserSettings_WindowLayoutsDescription",
		Resource = typeof(ShellSR))]
	[GeneralUserSettingsCategory]
	public class SytaTorStudioWindowsUserSettingsController : StudioWindowsUserSettingsController
	{
		protected override bool ResetWindowsLayout()
		{
			var res = base.ResetWindowsLayout();

			if (res && ServiceManager.Options.GetValue<bool>("Shell", "ShowStartPageOnStartup"))
			{
				var startPage = ServiceManager.Windows.FindToolWindow(ToolWindows.StartPage);
				if (startPage == null)
					return res;

				startPage.Show();
			}
			return res;
		}
	}
}
