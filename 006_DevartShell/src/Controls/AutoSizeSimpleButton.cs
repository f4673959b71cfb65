/*
 * Recomputes the button's width whenever its text, font or AutoSizeType changes. FitText measures
 * the text, adds TextMargin and only ever widens the button. Measured text of 60 gives 76, which
 * grows a 70-wide button but leaves a 100-wide one unchanged.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Devart.Shell.Controls
{
	/// <summary>
	/// A button that, with AutoSizeType WidthOnly, widens to fit its text (its height stays).
	/// </summary>
	public class AutoSizeSimpleButton : SimpleButton
	{
		private const int TextMargin = 16;

		private AutoSizeType autoSizeType = AutoSizeType.WidthOnly;

		public AutoSizeType AutoSizeType
		{
			get { return autoSizeType; }
			set
			{
				autoSizeType = value;
				FitText();
			}
		}

		protected override void OnTextChanged (EventArgs e)
		{
			base.OnTextChanged(e);
			FitText();
		}

		protected override void OnFontChanged (EventArgs e)
		{
			base.OnFontChanged(e);
			FitText();
		}

		private void FitText ()
		{
			if (autoSizeType != AutoSizeType.WidthOnly)
				return;
			int width = TextRenderer.MeasureText(Text ?? string.Empty, Font).Width + TextMargin;
			if (width > Width)
				Width = width;
		}
	}
}
