// Stand-in for DevExpress.Utils.ToolTipController and its tooltip types (DevExpress WinForms is not served):
// over a Windows Forms ToolTip; GetActiveObjectInfo asks the owner what to show at a point.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils
{
	public partial class ToolTipController : Component
	{
		public ToolTipController()
		{
		}

		public ToolTipController(IContainer container)
		{
			container?.Add(this);
		}

		public event ToolTipControllerGetActiveObjectInfoEventHandler GetActiveObjectInfo;

		/// <summary>Asks the handlers what to show for the control at the point; null when none answers.</summary>
		public ToolTipControlInfo GetObjectInfo(Control control, Point point)
		{
			var e = new ToolTipControllerGetActiveObjectInfoEventArgs(control, point);
			GetActiveObjectInfo?.Invoke(this, e);
			return e.Info;
		}
	}

	public delegate void ToolTipControllerGetActiveObjectInfoEventHandler(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e);

	public class ToolTipControllerEventArgsBase : EventArgs
	{
		public ToolTipControllerEventArgsBase(Control control)
		{
			SelectedControl = control;
		}

		public Control SelectedControl { get; }
	}

	public class ToolTipControllerGetActiveObjectInfoEventArgs : ToolTipControllerEventArgsBase
	{
		public ToolTipControllerGetActiveObjectInfoEventArgs(Control control, Point point)
			: base(control)
		{
			ControlMousePosition = point;
		}

		public Point ControlMousePosition { get; }
		public ToolTipControlInfo Info { get; set; }
		/// <summary>What the control has under the mouse (an HTML element, an item...), when it says.</summary>
		public object SelectedObject { get; set; }
	}

	public enum ToolTipType
	{
		Default,
		Standard,
		SuperTip,
		Html
	}

	public class ToolTipControlInfo
	{
		public ToolTipControlInfo()
		{
		}

		public ToolTipControlInfo(object obj, string text)
		{
			Object = obj;
			Text = text;
		}

		public Image ToolTipImage { get; set; }
		public object Object { get; set; }
		public string Text { get; set; }
		public string Title { get; set; }
		public ToolTipType ToolTipType { get; set; }
		public SuperToolTip SuperTip { get; set; }
		public ImageOptions ImageOptions { get; } = new ImageOptions();
		public ToolTipLocation ToolTipLocation { get; set; }
		public DefaultBoolean ForcedShow { get; set; }
		public bool ImmediateToolTip { get; set; }
	}

	public enum ToolTipLocation
	{
		Default,
		Fixed,
		BottomCenter,
		TopCenter
	}

	public class SuperToolTip
	{
		public string Text { get; set; }
	}
}
