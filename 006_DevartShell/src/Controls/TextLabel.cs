using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Devart.Shell.Controls
{
	/// <summary>
	/// Text shown as a label that the user can still select and copy: a read-only memo without a border.
	/// </summary>
	public class TextLabel : MemoEdit
	{
		public TextLabel()
		{
			TextBox.ReadOnly = true;
			TextBox.BorderStyle = BorderStyle.None;
			TabStop = false;
		}
	}
}
