// Stand-in for DevExpress.XtraEditors.Repository.RepositoryItemProgressBar (DevExpress WinForms is not served): the
// settings of a progress bar, kept for its callers (the Windows Forms bar draws itself).
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
	public class RepositoryItemProgressBar : RepositoryItem
	{
		public DefaultBoolean AllowAnimationOnValueChanged { get; set; }

		public int Maximum { get; set; } = 100;

		public BorderStyles BorderStyle { get; set; }

		public bool FlowAnimationEnabled { get; set; }

		public ProgressViewStyle ProgressViewStyle { get; set; }
	}
}
