/*
 * Supplies the fixed label, caption and tool tip texts for the controls that pick each side of a
 * comparison: a project, a snapshot, a source-controlled database, a versioned snapshot or a
 * scripts folder. It also covers the bar that copies or swaps the two sides. Every property is a
 * read-only static getter that keeps no state and returns the same literal on each call, so
 * callers can read them in any order. Each name joins the control, the element and the property
 * the text is meant for.
 */
namespace Devart.SytaTor
{
	/// <summary>
	/// The texts of the comparison's screens: the source and target choice.
	/// </summary>
	public static partial class CompareRes
	{
		public static string DestinationChooseControl_lbType_Text
		{
			get { return "Type:"; }
		}

		public static string ProjectDestinationControl_lbProject_Text
		{
			get { return "Project:"; }
		}

		public static string SnapshotDestinationControl_lbCategory_Text
		{
			get { return "Category:"; }
		}

		public static string SnapshotDestinationControl_lbCreated_Text
		{
			get { return "Created:"; }
		}

		public static string SnapshotDestinationControl_lbDatabase_Text
		{
			get { return "Database:"; }
		}

		public static string SnapshotDestinationControl_lbServerVersion_Text
		{
			get { return "Server version:"; }
		}

		public static string SnapshotDestinationControl_lbServer_Text
		{
			get { return "Server:"; }
		}

		public static string SnapshotDestinationControl_lbSnapshotDetails_Text
		{
			get { return "Snapshot details"; }
		}

		public static string SnapshotDestinationControl_lbSnapshot_Text
		{
			get { return "Snapshot:"; }
		}

		/// <summary>
		/// Returns the same caption as
		/// ScriptsFolderDestinationControl_chkUseAnotherProps_Properties_Caption, but as a separate
		/// property, so editing one text leaves the other unchanged.
		/// </summary>
		public static string SourceControlDestinationControl_chkUseAnotherProps_Properties_Caption
		{
			get { return "Use the settings of the other side"; }
		}

		public static string SourceControlDestinationControl_lbDefaultCollation_Text
		{
			get { return "Default collation:"; }
		}

		public static string SourceControlDestinationControl_lbRepository_Text
		{
			get { return "Repository:"; }
		}

		public static string SourceControlDestinationControl_lbRevision_Text
		{
			get { return "Revision:"; }
		}

		/// <summary>
		/// Matches the snapshot and scripts folder server version labels word for word, yet returns
		/// its own literal, so each label can be reworded alone.
		/// </summary>
		public static string SourceControlDestinationControl_lbServerVersion_Text
		{
			get { return "Server version:"; }
		}

		/// <summary>
		/// The ampersand marks the mnemonic letter: o here and y in the reverse button below. The
		/// two Copy buttons show the same word but keep distinct access keys.
		/// </summary>
		public static string SourceTargetControl_btCopySourceToTarget_Text
		{
			get { return "C&opy"; }
		}

		public static string SourceTargetControl_btCopySourceToTarget_ToolTip
		{
			get { return "Copy Source to Target"; }
		}

		public static string SourceTargetControl_btCopyTargetToSource_Text
		{
			get { return "Cop&y"; }
		}

		public static string SourceTargetControl_btCopyTargetToSource_ToolTip
		{
			get { return "Copy Target to Source"; }
		}

		public static string SourceTargetControl_btSwapDestinations_ToolTip
		{
			get { return "Swap Source and Target"; }
		}

		public static string VersionedSnapshotDestinationControl_lbRepository_Text
		{
			get { return "Repository:"; }
		}

		public static string VersionedSnapshotDestinationControl_lbRevision_Text
		{
			get { return "Revision:"; }
		}

		public static string VersionedSnapshotDestinationControl_lbSnapshot_Text
		{
			get { return "Snapshot:"; }
		}

		public static string ScriptsFolderDestinationControl_lbScriptsFolder_Text
		{
			get { return "Scripts folder:"; }
		}

		public static string ScriptsFolderDestinationControl_lbServerVersion_Text
		{
			get { return "Server version:"; }
		}

		public static string ScriptsFolderDestinationControl_lbDefaultCollation_Text
		{
			get { return "Default collation:"; }
		}

		public static string ScriptsFolderDestinationControl_chkUseAnotherProps_Properties_Caption
		{
			get { return "Use the settings of the other side"; }
		}
	}
}
