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
		private DevExpress.Utils.Drawing.ScaleDPI scaleDpi;

		public ScalableControl()
		{
			AutoScaleDimensions = new SizeF(96F, 96F);
			AutoScaleMode = AutoScaleMode.Dpi;
		}

		private bool loaded;

		protected bool IsDesignerHosted
		{
			get { return DesignMode; }
		}

		protected override void OnLoad(System.EventArgs e)
		{
			base.OnLoad(e);
			if (loaded)
				return;
			loaded = true;
			OnFirstLoad();
		}

		/// <summary>
		/// The control is loaded for the first time.
		/// </summary>
		protected virtual void OnFirstLoad()
		{
		}

		/// <summary>
		/// Scales pixel sizes laid out at 96 DPI to the screen's DPI.
		/// </summary>
		public DevExpress.Utils.Drawing.ScaleDPI ScaleDPI
		{
			get
			{
				if (scaleDpi == null)
				{
					using (Graphics graphics = CreateGraphics())
						scaleDpi = new DevExpress.Utils.Drawing.ScaleDPI(graphics);
				}
				return scaleDpi;
			}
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

		/// <summary>
		/// Whether the controls it holds scale with it (they do: Windows Forms scales them), kept for the designer code.
		/// </summary>
		public bool ScaleControls { get; set; } = true;

		/// <summary>
		/// Whether it tracks its active control itself rather than the form; kept for the designer code.
		/// </summary>
		public bool UseCustomActiveControlTracking { get; set; }
	}
}
