// Stand-ins for DevExpress.XtraEditors.Popup's popup forms (DevExpress WinForms is not served): the content a popup
// editor drops down, a Windows Forms control hosted by the editor's ToolStripDropDown.
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Popup
{
	public class PopupBaseForm : UserControl
	{
		protected BlobCloseButtonStyle fCloseButtonStyle;

		public PopupBaseForm(PopupBaseEdit ownerEdit)
		{
			OwnerEdit = ownerEdit;
		}

		public PopupBaseEdit OwnerEdit { get; }

		protected virtual Size MinFormSize
		{
			get { return OwnerEdit.Properties.PopupFormMinSize; }
		}

		internal Size MinimumFormSize
		{
			get { return MinFormSize; }
		}

		/// <summary>
		/// The value a normal close hands to the editor.
		/// </summary>
		public virtual object ResultValue
		{
			get { return OwnerEdit.EditValue; }
		}

		public virtual void OnShowing()
		{
		}

		/// <summary>A key pressed while the popup is open; Handled when the popup took it (Escape closes it unchanged).</summary>
		public virtual void ProcessKeyDown(KeyEventArgs e)
		{
			if (e.KeyData != Keys.Escape)
				return;
			OwnerEdit.CancelPopup();
			e.SuppressKeyPress = true;
		}
	}

	public class PopupContainerForm : PopupBaseForm
	{
		public PopupContainerForm(PopupContainerEdit ownerEdit)
			: base(ownerEdit)
		{
			PopupContainerControl control = ownerEdit.Properties.PopupControl;
			if (control != null)
			{
				control.Dock = DockStyle.Fill;
				Controls.Add(control);
			}
		}
	}

	public class PopupBaseFormViewInfo
	{
		public Size CalcBorderSize()
		{
			return new Size(2, 2);
		}
	}

	public class SimplePopupBaseSizeableFormViewInfo : PopupBaseFormViewInfo
	{
		public bool ShowSizeBar { get; set; } = true;
	}

	public class PopupLookUpEditFormViewInfo : SimplePopupBaseSizeableFormViewInfo
	{
		public int RowHeight { get; set; } = 18;
	}
}
