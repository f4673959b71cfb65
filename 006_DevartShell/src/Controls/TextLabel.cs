using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Devart.Shell.Controls
{
	/// <summary>
	/// Text shown as a label that the user can still select and copy: a read-only memo without a border, at least one
	/// line of its font high, as a label is.
	/// </summary>
	public class TextLabel : MemoEdit
	{
		public TextLabel()
		{
			TextBox.ReadOnly = true;
			TextBox.BorderStyle = BorderStyle.None;
			TabStop = false;
		}

		/// <summary>
		/// A height below the font's line is raised to it: the line as drawn, descenders and underscores included (Mono
		/// draws them a pixel below the height it measures).
		/// </summary>
		protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
		{
			base.SetBoundsCore(x, y, width, Math.Max(height, TextRenderer.MeasureText(" ", Font).Height + 1), specified);
		}

		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
			SetBoundsCore(Left, Top, Width, Height, BoundsSpecified.Height);
		}
	}
}
