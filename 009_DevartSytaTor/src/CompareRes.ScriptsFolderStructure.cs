/*
 * Provides the column captions, description and form texts for choosing which kinds of objects a
 * scripts folder holds, in which subfolder, and with which file name and extension. Every getter
 * returns a constant literal.
 */
namespace Devart.SytaTor
{
	/// <summary>
	/// Texts of the scripts folder structure dialog and options page.
	/// </summary>
	public static partial class CompareRes
	{
		public static string ScriptsFolderStructureOptionsControl_clInclude_Caption
		{
			get { return "Include"; }
		}

		public static string ScriptsFolderStructureOptionsControl_clType_Caption
		{
			get { return "Object type"; }
		}

		public static string ScriptsFolderStructureOptionsControl_clSubfolderInclude_Caption
		{
			get { return "Subfolder"; }
		}

		public static string ScriptsFolderStructureOptionsControl_clSubfolderName_Caption
		{
			get { return "Subfolder name"; }
		}

		public static string ScriptsFolderStructureOptionsControl_clName_Caption
		{
			get { return "File name"; }
		}

		public static string ScriptsFolderStructureOptionsControl_clExtension_Caption
		{
			get { return "Extension"; }
		}

		/// <summary>
		/// The &lt;b&gt; tags and the %ObjectName% token are literal characters in the returned
		/// text. Nothing here replaces the token, so whatever shows this description receives them
		/// unchanged.
		/// </summary>
		public static string ScriptsFolderStructureOptionsControl_lbDescription_Text
		{
			get { return "Choose the kinds of objects a scripts folder holds, the subfolder of each kind and the name of its files (<b>%ObjectName%</b> stands for the name of the object)."; }
		}

		public static string ScriptsFolderStructureOptionsForm_btOk_Text
		{
			get { return "OK"; }
		}

		public static string ScriptsFolderStructureOptionsForm_btCancel_Text
		{
			get { return "Cancel"; }
		}

		public static string ScriptsFolderStructureOptionsForm_this_Text
		{
			get { return "Scripts Folder Structure"; }
		}
	}
}
