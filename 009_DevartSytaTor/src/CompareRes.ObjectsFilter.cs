/*
 * Supplies the captions of the object filter bar, with its Show, Clear and Edit grid columns and
 * its Load, Save, Delete and Undo hints. It also covers the editor form where a rule includes or
 * excludes objects. Each getter returns one fixed literal.
 */
namespace Devart.SytaTor
{
	/// <summary>
	/// Captions of the objects filter bar and of its rule editor.
	/// </summary>
	public static partial class CompareRes
	{
		public static string TypeFilterSelectorControl_repositoryCheck_Caption
		{
			get { return "Show"; }
		}

		public static string TypeFilterSelectorControl_gdClmRemove_Caption
		{
			get { return "Clear"; }
		}

		public static string TypeFilterSelectorControl_gdClmEdit_Caption
		{
			get { return "Edit"; }
		}

		public static string TypeFilterSelectorControl_btLoad_Hint
		{
			get { return "Load"; }
		}

		public static string TypeFilterSelectorControl_btSave_Hint
		{
			get { return "Save"; }
		}

		public static string TypeFilterSelectorControl_btDelete_Hint
		{
			get { return "Delete"; }
		}

		public static string TypeFilterSelectorControl_btUndo_Hint
		{
			get { return "Undo"; }
		}

		public static string TypeFilterSelectorControl_toolBar_Text
		{
			get { return "Filter"; }
		}

		public static string TypeFilterEditorForm_this_Text
		{
			get { return "Filter Editor"; }
		}

		public static string TypeFilterEditorForm_lbFilterRule_Text
		{
			get { return "Filter rule for:"; }
		}

		public static string TypeFilterEditorForm_rbIncludeIf_Properties_Caption
		{
			get { return "&Include objects if:"; }
		}

		public static string TypeFilterEditorForm_rbExcludeIf_Properties_Caption
		{
			get { return "&Exclude objects if:"; }
		}

		public static string TypeFilterEditorForm_btReset_Text
		{
			get { return "&Reset"; }
		}

		/// <summary>
		/// The OK and Cancel texts here carry no ampersand, unlike Reset and the two rule choices.
		/// </summary>
		public static string TypeFilterEditorForm_btOk_Text
		{
			get { return "OK"; }
		}

		public static string TypeFilterEditorForm_btCancel_Text
		{
			get { return "Cancel"; }
		}
	}
}
