// Stand-in for DevExpress.XtraEditors.ViewInfo.CheckEditViewInfo (DevExpress WinForms is not served): a check editor's
// value and the box it shows for it; UpdateEditValue reads both again from the editor.
using System;
using DevExpress.Utils.Drawing;

namespace DevExpress.XtraEditors.ViewInfo
{
	public class CheckEditViewInfo : BaseEditViewInfo
	{
		public CheckEditViewInfo()
		{
		}

		public CheckEditViewInfo(DevExpress.XtraEditors.Repository.RepositoryItem item)
			: base(item)
		{
		}

		/// <summary>The check box's glyph.</summary>
		protected override System.Drawing.Size CalcClientSize(System.Drawing.Graphics g)
		{
			return new System.Drawing.Size(16, 16);
		}

		internal Action Update { get; set; }

		public CheckObjectInfoArgs CheckInfo { get; } = new CheckObjectInfoArgs();

		public bool RefreshDisplayText { get; set; }

		public void UpdateEditValue()
		{
			Update?.Invoke();
		}
	}
}
