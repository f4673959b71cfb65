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
			if (ServiceManager.VisualStyle != null)
				OnVisualStyleChanged(ServiceManager.VisualStyle);
		}

		/// <summary>
		/// The control is loaded for the first time.
		/// </summary>
		protected virtual void OnFirstLoad()
		{
		}

		/// <summary>
		/// Takes the colours and images of the shell's visual style; first called when the control loads.
		/// </summary>
		protected virtual void OnVisualStyleChanged(IVisualStyleService styleService)
		{
		}
	}
}
