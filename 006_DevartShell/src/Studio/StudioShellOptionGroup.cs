/*
 * Declares the option group "Shell" with each studio option and its default value. The defaults
 * are a mix of booleans, enum values and counts; for example the visual style starts as Light and
 * both list sizes start at 10.
 */
namespace Devart.Shell.Studio
{
	/// <summary>
	/// The options of a studio shell.
	/// </summary>
	public class StudioShellOptionGroup : OptionGroup
	{
		public StudioShellOptionGroup ()
		{
			Name = "Shell";
			AddOption("CheckUpdatesOnStartup", false);
			AddOption("EnableFormSkins", true);
			AddOption("EnableMenuAnimation", true);
			AddOption("VisualStyle", VisualStyle.Light);
			AddOption("UseEncodingFileDialog", false);
			AddOption("AnalyticsEnabled", true);
			AddOption("ShowEventTime", false);
			AddOption("TraceLevel", System.Diagnostics.TraceLevel.Off);
			AddOption("DeleteAppLogFile", false);
			AddOption("ShowSplash", true);
			AddOption("ShowStatusBar", true);
			// Both counts default to 10 items.
			AddOption("WindowMenuItemsCount", 10);
			AddOption("MruItemsCount", 10);
		}
	}
}
