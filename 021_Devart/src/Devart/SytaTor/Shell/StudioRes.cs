/*
 * Supplies the fixed English captions of the General options page: the visual settings group, the
 * color theme choice, the startup check boxes, the status bar option and the Objects Discovery
 * heading. Every property returns a literal string, so each read gives the same text.
 */
namespace Devart.SytaTor.Shell
{
	/// <summary>
	/// The texts of the studio's General options page.
	/// </summary>
	internal static class StudioRes
	{
		public static string AppEnvGeneralOptions_lbSettingsPan_Text
		{
			get { return "Visual Settings"; }
		}

		public static string AppEnvGeneralOptions_lbSkin_Text
		{
			get { return "Color theme:"; }
		}

		public static string AppEnvGeneralOptions_chkMainFormSkin_Properties_Caption
		{
			get { return "Apply the theme to the main window"; }
		}

		public static string AppEnvGeneralOptions_chkEnableMenuAnimation_Properties_Caption
		{
			get { return "Enable menu animation"; }
		}

		public static string AppEnvGeneralOptions_lbEnvironmetSettingsLine_Text
		{
			get { return "Environment Settings"; }
		}

		public static string AppEnvGeneralOptions_lbStart_Text
		{
			get { return "At startup:"; }
		}

		public static string AppEnvGeneralOptions_chkSendStatistics_Properties_Caption
		{
			get { return "Send anonymous usage statistics"; }
		}

		public static string AppEnvGeneralOptions_chkCheckUpdatesOnStartup_Properties_Caption
		{
			get { return "Check for updates at startup"; }
		}

		public static string AppEnvGeneralOptions_chkShowStartPage_Text
		{
			get { return "Show the Start Page at startup"; }
		}

		public static string AppEnvGeneralOptions_chkShowSplash_Properties_Caption
		{
			get { return "Show the splash screen at startup"; }
		}

		public static string AppEnvGeneralOptions_chkShowStatusBar_Properties_Caption
		{
			get { return "Show the status bar"; }
		}

		/// <summary>
		/// This Display and the one for recently used lists below are equal strings kept as
		/// separate properties, so either label can be reworded on its own.
		/// </summary>
		public static string AppEnvGeneralOptions_lbDisplayWindows_Text
		{
			get { return "Display"; }
		}

		/// <summary>
		/// Read after the Display text above, this text finishes the phrase the two labels form.
		/// </summary>
		public static string AppEnvGeneralOptions_lbMenuItems_Text
		{
			get { return "items in the Window menu"; }
		}

		public static string AppEnvGeneralOptions_lbDisplayRecent_Text
		{
			get { return "Display"; }
		}

		public static string AppEnvGeneralOptions_lbRecentlyUsed_Text
		{
			get { return "items in recently used lists"; }
		}

		public static string AppEnvGeneralOptions_lbObjectsDiscovery_Text
		{
			get { return "Objects Discovery"; }
		}
	}
}
