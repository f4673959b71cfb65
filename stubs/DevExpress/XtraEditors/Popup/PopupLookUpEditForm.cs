// Stand-in for DevExpress.XtraEditors.Popup.PopupLookUpEditForm (DevExpress WinForms is not served): the drop-down
// list of a LookUpEdit, the rows its data adapter lets through (the columns made from the rows when the editor has
// none); a click or Enter takes the row.
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors.ListControls;

namespace DevExpress.XtraEditors.Popup
{
	public class PopupLookUpEditForm : PopupBaseForm
	{
		private readonly ListBox list;
		private readonly PopupLookUpEditFormViewInfo viewInfo = new PopupLookUpEditFormViewInfo();

		public PopupLookUpEditForm(LookUpEdit ownerEdit)
			: base(ownerEdit)
		{
			list = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
			list.Format += (sender, e) => e.Value = ownerEdit.Properties.GetDisplayText(e.ListItem);
			list.MouseClick += (sender, e) => OwnerEdit.ClosePopup();
			Controls.Add(list);
			Height = ownerEdit.Properties.DropDownRows * viewInfo.RowHeight;
			Filter.FilteredListChanged += (sender, e) => FillList();
		}

		public new LookUpEdit OwnerEdit
		{
			get { return (LookUpEdit)base.OwnerEdit; }
		}

		public ILookUpDataFilter Filter
		{
			get { return OwnerEdit.Properties.DataAdapter; }
		}

		public PopupLookUpEditFormViewInfo ViewInfo
		{
			get { return viewInfo; }
		}

		public override object ResultValue
		{
			get { return list.SelectedItem ?? OwnerEdit.EditValue; }
		}

		public override void OnShowing()
		{
			if (OwnerEdit.Properties.Columns.Count == 0)
				OwnerEdit.Properties.PopulateColumns();
			// (The list shows the data source's rows as they are now.)
			OwnerEdit.Properties.DataAdapter.Refresh();
			FillList();
		}

		/// <summary>Up and Down move the selected row (the editor keeps the focus); Enter takes it.</summary>
		public override void ProcessKeyDown(KeyEventArgs e)
		{
			if (e.KeyData == Keys.Enter)
				OwnerEdit.ClosePopup();
			else if ((e.KeyData == Keys.Down || e.KeyData == Keys.Up) && list.Items.Count > 0)
				list.SelectedIndex = Math.Max(0, Math.Min(list.Items.Count - 1, list.SelectedIndex + (e.KeyData == Keys.Down ? 1 : -1)));
			else
			{
				base.ProcessKeyDown(e);
				return;
			}
			e.SuppressKeyPress = true;
		}

		private void FillList()
		{
			list.BeginUpdate();
			list.Items.Clear();
			foreach (object row in OwnerEdit.Properties.DataAdapter.VisibleRows)
				list.Items.Add(row);
			list.EndUpdate();
		}
	}
}
