/*
 * Popup for the limited lookup editor that has no close button or size grip and is at least as
 * wide as the editor. Its height follows the filter's row count each time the filtered list
 * changes.
 */
using System;
using System.Drawing;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Popup;

namespace SqlSearchControls
{
	internal class LimitedPopupLookUpEditForm : PopupLookUpEditForm
	{
		private Size borderSize;
		public LimitedPopupLookUpEditForm(LookUpEdit editor) : base(editor)
		{
			this.fCloseButtonStyle = BlobCloseButtonStyle.None;
			((DevExpress.XtraEditors.Popup.SimplePopupBaseSizeableFormViewInfo)base.ViewInfo).ShowSizeBar = false;
			base.Filter.FilteredListChanged += new EventHandler(this.OnFilteredListChanged);
			// The border size is measured once here and reused for every resize.
			this.borderSize = ((DevExpress.XtraEditors.Popup.PopupBaseFormViewInfo)base.ViewInfo).CalcBorderSize();
		}

		protected override Size MinFormSize => new Size(base.OwnerEdit.Width, base.MinFormSize.Height);

		protected override void Dispose(bool disposing)
		{
			// Unsubscribes the handler added in the constructor before the form is disposed.
			base.Filter.FilteredListChanged -= new EventHandler(this.OnFilteredListChanged);
			base.Dispose(disposing);
		}
		private void OnFilteredListChanged(object sender, EventArgs e)
		{
			if (base.OwnerEdit.IsPopupOpen)
			{
				// The height is rows times row height plus the border: 7 rows of 20 pixels with a
				// 2-pixel border give 142; with no rows the popup is hidden.
				base.Size = new Size(base.Size.Width, base.Filter.RowCount * base.ViewInfo.RowHeight + this.borderSize.Height);
				base.Visible = (base.Filter.RowCount > 0);
			}
		}
	}
}
