// Stand-in for DevExpress.XtraEditors.KeyPressHelper (DevExpress WinForms is not served): the text and caret an
// auto-search editor works on.
namespace DevExpress.XtraEditors
{
	public class KeyPressHelper
	{
		public KeyPressHelper(string text, int selectionStart)
		{
			Text = text;
			SelectionStart = selectionStart;
		}

		public string Text { get; set; }

		public int SelectionStart { get; set; }
	}
}
