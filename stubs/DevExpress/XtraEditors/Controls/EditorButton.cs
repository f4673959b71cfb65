// Stand-in for DevExpress.XtraEditors.Controls.EditorButton (DevExpress WinForms is not served): a button of an editor.
namespace DevExpress.XtraEditors.Controls
{
	public class EditorButton
	{
		public EditorButton()
		{
		}

		public EditorButton(ButtonPredefines kind)
		{
			Kind = kind;
		}

		public ButtonPredefines Kind { get; set; }

		public bool Visible { get; set; } = true;
	}
}
