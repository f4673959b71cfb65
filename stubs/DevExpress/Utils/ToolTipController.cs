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

		private readonly System.Collections.Generic.Dictionary<Control, SuperToolTip> superTips = new System.Collections.Generic.Dictionary<Control, SuperToolTip>();

		/// <summary>The super tooltip set for the control; null when none is.</summary>
		public SuperToolTip GetSuperTip(Control control)
		{
			return superTips.TryGetValue(control, out SuperToolTip tip) ? tip : null;
		}

		public void SetSuperTip(Control control, SuperToolTip tip)
		{
			if (tip == null)
				superTips.Remove(control);
			else
				superTips[control] = tip;
		}

		/// <summary>Asks the handlers what to show for the control at the point; null when none answers.</summary>
		public ToolTipControlInfo GetObjectInfo(Control control, Point point)
		{
			var e = new ToolTipControllerGetActiveObjectInfoEventArgs(control, point);
			GetActiveObjectInfo?.Invoke(this, e);
			return e.Info;
		}

		/// <summary>The index of the image the next tooltips show (the stand-in shows text only).</summary>
		public int ImageIndex { get; set; } = -1;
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

		public ToolTipControlInfo(object obj, string text, string title) : this(obj, text)
		{
			Title = title;
		}

		public ToolTipControlInfo(object obj, string text, string title, ToolTipIconType iconType) : this(obj, text, title)
		{
			IconType = iconType;
		}

		public ToolTipIconType IconType { get; set; }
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

		/// <summary>Takes the title and contents given (the text shown is the title, then the contents).</summary>
		public void Setup(SuperToolTipSetupArgs args)
		{
			Text = string.IsNullOrEmpty(args.Title.Text) ? args.Contents.Text : args.Title.Text + Environment.NewLine + args.Contents.Text;
		}

		public DefaultBoolean AllowHtmlText { get; set; }

		public int MaxWidth { get; set; }

		/// <summary>The title and text items shown one under another (the source-control document's panel tips).</summary>
		public System.Collections.Generic.List<BaseToolTipItem> Items { get; } = new System.Collections.Generic.List<BaseToolTipItem>();
	}

	public class ToolTipItemInfo
	{
		public string Text { get; set; }

		public Image Image { get; set; }
	}

	public class SuperToolTipSetupArgs
	{
		public ToolTipItemInfo Title { get; } = new ToolTipItemInfo();

		public ToolTipItemInfo Contents { get; } = new ToolTipItemInfo();

		public DefaultBoolean AllowHtmlText { get; set; }
	}
}
