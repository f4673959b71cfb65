// Stand-in for DevExpress.XtraEditors.ViewInfo.ComboBoxViewInfo (DevExpress WinForms is not served): a combo box
// editor's value and the text it shows for it (GetDisplayText); UpdateEditValue has the editor show it again.
using System;

namespace DevExpress.XtraEditors.ViewInfo
{
	public class ComboBoxViewInfo : ButtonEditViewInfo
	{
		public ComboBoxViewInfo(DevExpress.XtraEditors.Repository.RepositoryItem item)
			: base(item)
		{
		}

		public override string DisplayText
		{
			get { return GetDisplayText(); }
		}

		protected virtual string GetDisplayText()
		{
			return EditValue?.ToString() ?? string.Empty;
		}

		internal Action Update { get; set; }

		public bool RefreshDisplayText { get; set; }

		public void UpdateEditValue()
		{
			Update?.Invoke();
		}
	}
}
