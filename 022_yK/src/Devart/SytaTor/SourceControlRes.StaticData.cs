/*
 * Supplies the static-data link window's title, its group caption and its button texts as constant
 * strings.
 */
namespace Devart.SytaTor
{
	/// <summary>
	/// The texts of the static-data list's window.
	/// </summary>
	internal static partial class SourceControlRes
	{
		public static string LinkStaticDataForm_this_Text
		{
			get { return "Link/Unlink Static Data"; }
		}

		public static string LinkStaticDataForm_layoutControl_Text
		{
			get { return "Static data tables"; }
		}

		/// <summary>
		/// Apply takes A as its access key, while Cancel has none.
		/// </summary>
		public static string LinkStaticDataForm_btApply_Text
		{
			get { return "&Apply"; }
		}

		public static string LinkStaticDataForm_btCancel_Text
		{
			get { return "Cancel"; }
		}

		/// <summary>
		/// The toolbar button's caption is Link here; nothing in these getters switches it to
		/// Unlink.
		/// </summary>
		public static string LinkStaticDataForm_barButtonItemLinkUnlink_Caption
		{
			get { return "Link"; }
		}

		public static string LinkStaticDataForm_barButtonItemRefresh_Caption
		{
			get { return "Refresh"; }
		}
	}
}
