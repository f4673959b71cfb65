/*
 * Gives each caption as a static read-only property that returns a fixed English literal, so the
 * same text comes back on every call.
 */
namespace Devart.SytaTor
{
	/// <summary>
	/// The texts of the static-data list.
	/// </summary>
	internal static partial class SourceControlSR
	{
		public static string StaticDataTableItem_KeyDisplayName
		{
			get { return "Key"; }
		}

		public static string StaticDataTableItem_TableDisplayName
		{
			get { return "Table"; }
		}

		public static string LinkStaticDataForm_barButtonItemUnlink_Caption
		{
			get { return "Unlink"; }
		}
	}
}
