// Stand-in for the hint display of DevExpress.Utils.ToolTipController (DevExpress WinForms is not served): ShowHint
// keeps the object shown and its info, lays the hint out (ViewInfo) and shows it in the window CreateToolWindow makes
// (a plain tooltip form); HideHint closes it.
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils.Html;
using DevExpress.Utils.Win;

namespace DevExpress.Utils
{
	public partial class ToolTipController
	{
		private IToolTipWindow window;

		public bool AllowHtmlText { get; set; }

		public object ImageList { get; set; }

		public ToolTipType ToolTipType { get; set; }

		public HtmlTemplate HtmlTemplate { get; } = new HtmlTemplate();

		public Control ActiveControl { get; set; }

		public object ActiveObject
		{
			get { return ActiveObjectInfo?.Object; }
		}

		public ToolTipControlInfo ActiveObjectInfo { get; private set; }

		public ToolTipViewInfo ViewInfo { get; } = new ToolTipViewInfo();

		public void ShowHint (ToolTipControlInfo info, Control control, Point screenLocation)
		{
			ActiveObjectInfo = info;
			ToolTipControllerShowEventArgs e = new ToolTipControllerShowEventArgs(control, info);
			ViewInfo.Calculate(e, TextRenderer.MeasureText(info?.Text ?? string.Empty, control?.Font ?? Control.DefaultFont), screenLocation, AllowHtmlText, false);
			ShowHintCore(e);
		}

		/// <summary>Shows the hint at the mouse, over the control under it.</summary>
		public void ShowHint (ToolTipControlInfo info)
		{
			ShowHint(info, null, Control.MousePosition);
		}

		public void HideHint ()
		{
			window?.Hide();
			ActiveObjectInfo = null;
		}

		protected virtual object GetCurrentToolTipImage ()
		{
			return ActiveObjectInfo?.ImageOptions.Image;
		}

		protected virtual IToolTipWindow CreateToolWindow ()
		{
			return new ToolTipWindow(this);
		}

		protected virtual void ShowHintCore (ToolTipControllerShowEventArgs e)
		{
			if (window == null)
				window = CreateToolWindow();
			window.ShowHint(ViewInfo.Bounds, e.ToolTip);
		}
	}

	public class ToolTipControllerShowEventArgs : System.EventArgs
	{
		public ToolTipControllerShowEventArgs (Control selectedControl, ToolTipControlInfo info)
		{
			SelectedControl = selectedControl;
			ToolTip = info?.Text;
			Title = info?.Title;
		}

		public Control SelectedControl { get; }

		public string ToolTip { get; }

		public string Title { get; }
	}

	public class ToolTipViewInfo
	{
		public Rectangle Bounds { get; private set; }

		public void Calculate (ToolTipControllerShowEventArgs e, Size size, Point location, bool allowHtml, bool rightToLeft)
		{
			Bounds = new Rectangle(location, size);
		}
	}
}

namespace DevExpress.Utils.Win
{
	public interface IToolTipWindow
	{
		void ShowHint (Rectangle bounds, string text);

		void Hide ();
	}

	/// <summary>A borderless form that shows the hint text at the bounds given.</summary>
	public class ToolTipWindow : Form, IToolTipWindow
	{
		private readonly Label label = new Label { Dock = DockStyle.Fill, AutoSize = false };

		public ToolTipWindow (ToolTipController controller)
		{
			Controller = controller;
			FormBorderStyle = FormBorderStyle.None;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.Manual;
			BackColor = SystemColors.Info;
			Controls.Add(label);
		}

		public ToolTipController Controller { get; }

		public void ShowHint (Rectangle bounds, string text)
		{
			label.Text = text ?? string.Empty;
			Bounds = new Rectangle(bounds.Location, new Size(MaximumSize.Width > 0 ? System.Math.Min(bounds.Width, MaximumSize.Width) : bounds.Width, bounds.Height));
			if (!Visible)
				Show();
		}
	}
}

namespace DevExpress.Utils.Html
{
	/// <summary>The hint window of a controller whose hints are HTML templates: each tag of the template gets its value from GetHtmlValue.</summary>
	public class HtmlToolTipWindow : DevExpress.Utils.Win.ToolTipWindow
	{
		public HtmlToolTipWindow (ToolTipController controller)
			: base(controller)
		{
		}

		protected virtual object GetHtmlValue (string tag, DxHtmlElementBase element)
		{
			return null;
		}
	}
}

namespace DevExpress.Utils.DPI
{
	public class ScaleHelper
	{
		private readonly float scale;

		private ScaleHelper (float scale)
		{
			this.scale = scale;
		}

		public static ScaleHelper CreateScaleHelperByDPI (Control control)
		{
			using (Graphics graphics = control?.CreateGraphics())
				return new ScaleHelper(graphics == null ? 1f : graphics.DpiX / 96f);
		}

		public int ScaleHorizontal (int value)
		{
			return (int)(value * scale);
		}
	}
}
