// Stand-in for DevExpress.XtraEditors.ViewInfo.MemoEditViewInfo and IHeightAdaptable (DevExpress WinForms is not
// served): the layout of a memo editor (its client and text rectangles, its border) and the height its text needs at a
// width.
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils.Drawing;

namespace DevExpress.XtraEditors.ViewInfo
{
	public interface IHeightAdaptable
	{
		int CalcHeight (GraphicsCache cache, int width);
	}

	public class MemoEditViewInfo : BaseStyleControlViewInfo, IHeightAdaptable
	{
		private readonly MemoEdit edit;

		public MemoEditViewInfo (MemoEdit edit)
			: base(edit)
		{
			this.edit = edit;
		}

		public Rectangle ClientRect => edit.ClientRectangle;

		public Rectangle MaskBoxRect => edit.TextBox.Bounds;

		public BorderPainter BorderPainter { get; } = new BorderPainter();

		public int CalcHeight (GraphicsCache cache, int width)
		{
			// An empty last line (the text ends with a line break) is measured as a line too.
			string text = string.IsNullOrEmpty(edit.Text) || edit.Text.EndsWith("\n") ? edit.Text + "W" : edit.Text;
			return TextRenderer.MeasureText(cache.Graphics, text, edit.Font, new Size(System.Math.Max(width, 1), int.MaxValue), TextFormatFlags.WordBreak | TextFormatFlags.TextBoxControl).Height;
		}
	}
}
