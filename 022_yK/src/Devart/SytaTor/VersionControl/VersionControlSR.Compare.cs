/*
 * Fixed English texts for the comparison screens: the latest-version and pick-a-revision combo
 * items, and the message for a version control kind that is not supported.
 */
namespace Devart.SytaTor.VersionControl
{
	/// <summary>
	/// Texts of the comparison's version-controlled sides.
	/// </summary>
	internal static partial class VersionControlSR
	{
		public static string HeadRevisionComboboxItem
		{
			get { return "<Latest Version>"; }
		}

		public static string SelectRevisionComboboxItem
		{
			get { return "Select Revision..."; }
		}

		public static string SpecifiedVersionControlSystemIsNotSupported
		{
			get { return "The specified version control system is not supported."; }
		}
	}
}
