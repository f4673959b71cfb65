// Stand-in for DevExpress.Utils.FlyoutPanel (DevExpress WinForms is not served): a panel shown on demand in a borderless
// window beside its OwnerControl (ShowBeakForm/ShowPopup), with a beak pointing at the owner; HideBeakForm/HidePopup close it.
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace DevExpress.Utils
{
	public delegate void FlyoutPanelEventHandler(object sender, FlyoutPanelEventArgs e);

	public class FlyoutPanelEventArgs : EventArgs
	{
		public bool Cancel { get; set; }
	}

	public class FlyoutPanelOptions
	{
		public Control OwnerControl { get; set; }

		public bool CloseOnOuterClick { get; set; } = true;
	}

	public class BeakFlyoutPanelOptions : FlyoutPanelOptions
	{
		public System.Drawing.Color BackColor { get; set; }

		public int BeakSize { get; set; } = 10;
	}

	public class FlyoutPanel : XtraUserControl
	{
		private FlyoutPanelToolForm form;

		public FlyoutPanel()
		{
			Visible = false;
		}

		public Control OwnerControl { get; set; }

		public BeakFlyoutPanelOptions OptionsBeakPanel { get; } = new BeakFlyoutPanelOptions();

		public bool IsPopupOpen => form != null && form.Visible;

		public event FlyoutPanelEventHandler Showing;

		public event FlyoutPanelEventHandler Shown;

		public event FlyoutPanelEventHandler Hiding;

		public event FlyoutPanelEventHandler Hidden;

		/// <summary>Shows the panel beside its owner control with a beak pointing at it.</summary>
		public bool ShowBeakForm()
		{
			if (IsPopupOpen)
				return false;
			FlyoutPanelEventArgs e = new FlyoutPanelEventArgs();
			Showing?.Invoke(this, e);
			if (e.Cancel)
				return false;
			Control owner = OwnerControl ?? Parent;
			form = CreateFlyoutPanelBeakFormInstance(owner, this, OptionsBeakPanel);
			if (!form.ShowToolWindow())
				return false;
			Shown?.Invoke(this, new FlyoutPanelEventArgs());
			return true;
		}

		/// <summary>Shows the panel with its beak at the screen point given.</summary>
		public bool ShowBeakForm(System.Drawing.Point location)
		{
			if (!ShowBeakForm())
				return false;
			form.Location = location;
			return true;
		}

		public bool ShowPopup() => ShowBeakForm();

		/// <summary>Hides the panel: Hiding (a handler may cancel, or close the window itself), the window closed, Hidden.</summary>
		public void HidePopup()
		{
			if (form == null)
				return;
			FlyoutPanelEventArgs e = new FlyoutPanelEventArgs();
			Hiding?.Invoke(this, e);
			if (e.Cancel)
				return;
			HideBeakForm(false);
			Hidden?.Invoke(this, new FlyoutPanelEventArgs());
		}

		/// <summary>Closes the window the panel shows in.</summary>
		public void HideBeakForm(bool immediate)
		{
			if (form == null)
				return;
			FlyoutPanelToolForm closing = form;
			form = null;
			closing.HideToolWindow(immediate);
		}

		protected virtual FlyoutPanelToolForm CreateFlyoutPanelBeakFormInstance(Control owner, FlyoutPanel flyoutPanel, BeakFlyoutPanelOptions options)
		{
			return new FlyoutPanelBeakForm(owner, flyoutPanel, options);
		}
	}
}
