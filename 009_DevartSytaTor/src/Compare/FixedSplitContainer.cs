using System;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// Custom FixedSplitContainer class.
	/// </summary>
	public class FixedSplitContainer : SplitContainer
	{		
		/// <summary>
		/// Raises the <see cref="E:System.Windows.Forms.Control.SizeChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data.</param>
		protected override void OnSizeChanged(EventArgs e)
		{
			// Once a handle exists, the base handler is queued to run after the current message
			// rather than run inline; before that, only OnResize is called.
			if (IsHandleCreated)
				BeginInvoke((MethodInvoker) delegate { base.OnSizeChanged(e); });
			else
				base.OnResize(e);
		}
	}
}
