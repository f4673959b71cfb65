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
	}
}
