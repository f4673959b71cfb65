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
			get { return null; }
		}

		/// <summary>
		/// Reads the dialog's kept state (HKCU, under the shell's registry root, Dialogs\&lt;Name&gt;) as it loads.
		/// </summary>
		protected virtual void LoadRegistryAdditionalInfo(Microsoft.Win32.RegistryKey key)
		{
		}

		/// <summary>
		/// Keeps the dialog's state in the registry key LoadRegistryAdditionalInfo reads, as it closes.
		/// </summary>
		protected virtual void SaveRegistryAdditionalInfo(Microsoft.Win32.RegistryKey key)
		{
		}

		protected override void OnLoad(System.EventArgs e)
		{
			if (useRegistrySaving && ServiceManager.Shell != null)
			{
				using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(ServiceManager.Shell.GetRegistryRoot() + @"Dialogs\" + Name))
					LoadRegistryAdditionalInfo(key);
			}
			base.OnLoad(e);
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			if (useRegistrySaving && ServiceManager.Shell != null)
			{
				using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(ServiceManager.Shell.GetRegistryRoot() + @"Dialogs\" + Name))
					SaveRegistryAdditionalInfo(key);
			}
			base.OnFormClosed(e);
		}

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
	}
}
