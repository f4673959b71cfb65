// Stand-in for DevExpress.Utils.FlyoutPanelToolForm and FlyoutPanelBeakForm (DevExpress WinForms is not served): the
// borderless window a FlyoutPanel shows in, placed beside its owner control as its view info's layout strategy says. While
// shown, a mouse button pressed outside it or its owner form going out of sight closes it.
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils.Drawing;

namespace DevExpress.Utils
{
	public class FlyoutPanelToolForm : Form, IMessageFilter
	{
		private readonly FlyoutPanel flyoutPanel;
		private Control previousParent;

		public FlyoutPanelToolForm(Control owner, FlyoutPanel flyoutPanel, FlyoutPanelOptions options)
		{
			OwnerControl = owner;
			this.flyoutPanel = flyoutPanel;
			Options = options;
			FormBorderStyle = FormBorderStyle.None;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.Manual;
		}

		public Control OwnerControl { get; }

		public FlyoutPanelOptions Options { get; }

		public FlyoutPanel FlyoutPanel => flyoutPanel;

		public bool ActivateOwnerFormBeforeHide { get; set; } = true;

		public Form GetOwnerForm() => OwnerControl?.FindForm();

		/// <summary>Moves the panel into the window and shows it beside the owner; false when it cannot show.</summary>
		public virtual bool ShowToolWindow()
		{
			Form ownerForm = GetOwnerForm();
			if (!CanDisplayFlyout(ownerForm))
				return false;
			EnsureParentForm();
			previousParent = flyoutPanel.Parent;
			flyoutPanel.Dock = DockStyle.Fill;
			flyoutPanel.Visible = true;
			Controls.Add(flyoutPanel);
			ClientSize = flyoutPanel.Size.IsEmpty ? new Size(200, 200) : flyoutPanel.Size;
			Location = CalcLocation();
			SubscribeOnParentEvents();
			if (ownerForm != null)
				Show(ownerForm);
			else
				Show();
			return true;
		}

		/// <summary>Hides the window and gives the panel back to the control it came from.</summary>
		public virtual bool HideToolWindow(bool immediate)
		{
			UnSubscribeOnParentEvents();
			Hide();
			Controls.Remove(flyoutPanel);
			flyoutPanel.Visible = false;
			previousParent?.Controls.Add(flyoutPanel);
			if (ActivateOwnerFormBeforeHide)
				GetOwnerForm()?.Activate();
			// The hide may come from the window's own key or mouse handling: it is disposed once that is done.
			if (IsHandleCreated)
				BeginInvoke(new System.Action(Dispose));
			else
				Dispose();
			return true;
		}

		protected virtual bool CanDisplayFlyout(Form form) => form != null && form.Visible;

		protected virtual void SubscribeOnParentEvents()
		{
			GetOwnerForm().Deactivate += OwnerForm_Deactivate;
			GetOwnerForm().VisibleChanged += OwnerForm_VisibleChanged;
			Application.AddMessageFilter(this);
		}

		protected virtual void UnSubscribeOnParentEvents()
		{
			Application.RemoveMessageFilter(this);
			Form ownerForm = GetOwnerForm();
			if (ownerForm != null)
			{
				ownerForm.Deactivate -= OwnerForm_Deactivate;
				ownerForm.VisibleChanged -= OwnerForm_VisibleChanged;
			}
		}

		protected virtual void EnsureParentForm()
		{
		}

		/// <summary>To the right of the owner, at its top.</summary>
		protected virtual Point CalcLocation()
		{
			if (OwnerControl == null)
				return Point.Empty;
			Point origin = OwnerControl.PointToScreen(Point.Empty);
			return new Point(origin.X + OwnerControl.Width, origin.Y);
		}

		private void OwnerForm_Deactivate(object sender, System.EventArgs e)
		{
			if (Options.CloseOnOuterClick && !ContainsFocus)
				flyoutPanel.HidePopup();
		}

		private void OwnerForm_VisibleChanged(object sender, System.EventArgs e)
		{
			if (!GetOwnerForm().Visible)
				flyoutPanel.HidePopup();
		}

		/// <summary>
		/// A mouse button pressed outside the window closes it (with CloseOnOuterClick); pressed on the owner control, the press
		/// does nothing else, so the owner's click that opens the panel does not open it again at once.
		/// </summary>
		public bool PreFilterMessage(ref Message m)
		{
			// WM_LBUTTONDOWN, WM_LBUTTONDBLCLK, WM_RBUTTONDOWN, WM_RBUTTONDBLCLK, WM_MBUTTONDOWN, WM_MBUTTONDBLCLK
			if (m.Msg < 0x201 || m.Msg > 0x209 || (m.Msg - 0x201) % 3 == 1 || !Options.CloseOnOuterClick)
				return false;
			Control target = FromChildHandle(m.HWnd);
			if (target == null || target == this || Contains(target))
				return false;
			flyoutPanel.HidePopup();
			return OwnerControl != null && (target == OwnerControl || OwnerControl.Contains(target));
		}
	}

	public class FlyoutPanelBeakForm : FlyoutPanelToolForm
	{
		public FlyoutPanelBeakForm(Control owner, FlyoutPanel flyoutPanel, FlyoutPanelOptions options)
			: base(owner, flyoutPanel, options)
		{
		}

		public BeakFormViewInfo ViewInfo => CreateViewInfo();

		protected virtual BeakFormViewInfo CreateViewInfo() => new BeakFormViewInfo(this);

		/// <summary>Beside the owner, with the beak's hot point level with the owner's middle.</summary>
		protected override Point CalcLocation()
		{
			if (OwnerControl == null)
				return Point.Empty;
			BeakFormLayoutStrategyBase strategy = CreateViewInfo().GetLayoutStrategy();
			Point origin = OwnerControl.PointToScreen(Point.Empty);
			return new Point(origin.X + OwnerControl.Width, origin.Y + OwnerControl.Height / 2 - strategy.HotPosition);
		}
	}
}
