/*
 * Captions and descriptions for the recent-files panel's two views, each Title paired with the
 * Text after it, as fixed English strings.
 */
namespace Devart.SytaTor.Shell.Properties
{
	/// <summary>
	/// The texts of the recent-files panel.
	/// </summary>
	internal static partial class Resources
	{
		public static string BriefViewTitle
		{
			get { return "Brief View"; }
		}

		public static string BriefViewText
		{
			get { return "Shows the names of the recent files"; }
		}

		public static string DetailedViewTitle
		{
			get { return "Detailed View"; }
		}

		public static string DetailedViewText
		{
			get { return "Shows the names and the paths of the recent files"; }
		}
	}
}
