/*
 * Gives the texts of the WHERE filter dialog: its edit menu items, and the messages for valid and
 * invalid source and target expressions. The invalid ones take one argument as {0}.
 */
namespace Devart.SytaTor
{
	/// <summary>
	/// Messages and menu items of the data comparison's WHERE filter dialog.
	/// </summary>
	public static partial class CompareSR
	{
		public static string FilterForm_InsertColumn
		{
			get { return "Insert Column"; }
		}

		public static string FilterForm_CutText
		{
			// In Windows Forms the & marks the next letter as the menu item's access key, so Cu&t
			// shows an underlined t. &Copy and &Paste do the same for C and P.
			get { return "Cu&t"; }
		}

		public static string FilterForm_CopyText
		{
			get { return "&Copy"; }
		}

		public static string FilterForm_PasteText
		{
			get { return "&Paste"; }
		}

		public static string FilterForm_SourceFilterInvalid
		{
			get { return "The source expression is invalid: {0}"; }
		}

		public static string FilterForm_TargetFilterInvalid
		{
			get { return "The target expression is invalid: {0}"; }
		}

		public static string FilterForm_FilterValid
		{
			get { return "The expression is valid."; }
		}

		public static string FilterForm_BothFilterValid
		{
			get { return "The source and target expressions are valid."; }
		}

		public static string CustomQuery
		{
			get { return "custom query"; }
		}
	}
}
