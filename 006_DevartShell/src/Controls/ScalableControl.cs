using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Devart.Shell.Controls
{
	/// <summary>
	/// A user control that scales with the screen's DPI: it is laid out at 96 DPI and scaled by the font. Once its handle
	/// exists it follows the shell's visual style: OnVisualStyleChanged runs then and on each change of style.
	/// </summary>
	public class ScalableControl : XtraUserControl
	{
		private IVisualStyleService visualStyle;

		public ScalableControl()
		{
			AutoScaleDimensions = new SizeF(96F, 96F);
			AutoScaleMode = AutoScaleMode.Dpi;
		}

		protected virtual void OnVisualStyleChanged(IVisualStyleService styleService)
		{
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			if (visualStyle != null)
				return;
			visualStyle = ServiceManager.VisualStyle;
			if (visualStyle == null)
				return;
			visualStyle.StyleChanged += VisualStyle_StyleChanged;
			OnVisualStyleChanged(visualStyle);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && visualStyle != null)
			{
				visualStyle.StyleChanged -= VisualStyle_StyleChanged;
				visualStyle = null;
			}
			base.Dispose(disposing);
		}

		private void VisualStyle_StyleChanged(object sender, EventArgs e)
		{
			OnVisualStyleChanged(visualStyle);
		}
	}
}
