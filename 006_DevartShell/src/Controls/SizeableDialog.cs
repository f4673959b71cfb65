using System.Windows.Forms;
using Devart.Shell.Common.Utils;

namespace Devart.Shell.Controls
{
	/// <summary>
	/// The base of the shell's dialogs: no taskbar button, minimize or maximize box; centred on its owner. LayoutInfo.Resizable
	/// gives it a sizable border.
	/// </summary>
	public class SizeableDialog : Form
	{
		private LayoutInfo layoutInfo;

		/// <summary>
		/// Whether the dialog keeps its state in the registry (LoadRegistryAdditionalInfo, SaveRegistryAdditionalInfo).
		/// </summary>
		protected bool useRegistrySaving;

		public SizeableDialog()
		{
			ShowInTaskbar = false;
			MinimizeBox = false;
			MaximizeBox = false;
			ShowIcon = false;
			StartPosition = FormStartPosition.CenterParent;
			AutoScaleMode = AutoScaleMode.Font;
			Font = VisualStyleConstants.FontUI;
		}

		public LayoutInfo LayoutInfo
		{
			get { return layoutInfo; }
			set
			{
				layoutInfo = value;
				FormBorderStyle = (value & LayoutInfo.Resizable) != 0 ? FormBorderStyle.Sizable : FormBorderStyle.FixedDialog;
			}
		}

		/// <summary>
		/// The help topic of the dialog; null for none.
		/// </summary>
		protected virtual string HelpKeyword
		{
			get { return helpKeyword; }
			set { helpKeyword = value; }
		}

		private string helpKeyword;

		private System.ComponentModel.IContainer extraComponents;

		/// <summary>
		/// The dialog's components that live as long as it (behaviours, menus).
		/// </summary>
		protected System.ComponentModel.IContainer Components
		{
			get { return extraComponents ?? (extraComponents = new System.ComponentModel.Container()); }
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				extraComponents?.Dispose();
			base.Dispose(disposing);
		}

		private DevExpress.Utils.Drawing.ScaleDPI scaleDpi;

		/// <summary>
		/// Scales pixel sizes laid out at 96 DPI to the screen's DPI.
		/// </summary>
		public DevExpress.Utils.Drawing.ScaleDPI ScaleDPI
		{
			get
			{
				if (scaleDpi == null)
				{
					using (System.Drawing.Graphics graphics = CreateGraphics())
						scaleDpi = new DevExpress.Utils.Drawing.ScaleDPI(graphics);
				}
				return scaleDpi;
			}
		}

		/// <summary>
		/// Places the controls that follow the dialog's size; runs as the dialog is shown and on each resize after.
		/// </summary>
		protected virtual void AdjustControls()
		{
		}

		protected override void OnResize(System.EventArgs e)
		{
			base.OnResize(e);
			if (IsHandleCreated)
				AdjustControls();
		}

		/// <summary>
		/// The dialog's key of the settings (Dialogs\its name under the shell's registry root), for a dialog that keeps its state.
		/// </summary>
		private string RegistryPath
		{
			get { return !useRegistrySaving || ServiceManager.Shell == null ? null : ServiceManager.Shell.GetRegistryRoot() + @"Dialogs\" + Name; }
		}

		/// <summary>
		/// Reads what the dialog kept of its last showing (LoadRegistryAdditionalInfo) as it is shown.
		/// </summary>
		protected override void OnLoad(System.EventArgs e)
		{
			base.OnLoad(e);
			AdjustControls();
			string path = RegistryPath;
			if (path == null)
				return;
			using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(path))
			{
				if (key != null)
					LoadRegistryAdditionalInfo(key);
			}
		}

		/// <summary>
		/// Keeps what the dialog reads at its next showing (SaveRegistryAdditionalInfo) as it closes.
		/// </summary>
		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			string path = RegistryPath;
			if (path != null)
			{
				using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(path))
					SaveRegistryAdditionalInfo(key);
			}
			base.OnFormClosed(e);
		}

		protected virtual void SaveRegistryAdditionalInfo(Microsoft.Win32.RegistryKey key)
		{
		}

		protected virtual void LoadRegistryAdditionalInfo(Microsoft.Win32.RegistryKey key)
		{
		}
	}
}
