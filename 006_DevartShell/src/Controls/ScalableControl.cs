using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Devart.Shell.Controls
{
	/// <summary>
	/// A user control that scales with the screen's DPI: it is laid out at 96 DPI and scaled by the font.
	/// </summary>
	public class ScalableControl : XtraUserControl
	{
		public ScalableControl()
		{
			AutoScaleDimensions = new SizeF(96F, 96F);
			AutoScaleMode = AutoScaleMode.Dpi;
		}
	}
}
