// Stand-in for DevExpress.XtraEditors.ViewInfo.BaseEditViewInfo (DevExpress WinForms is not served): an editor's value and
// the text it shows for it.
namespace DevExpress.XtraEditors.ViewInfo
{
	public class BaseEditViewInfo
	{
		public object EditValue { get; set; }

		public virtual string DisplayText
		{
			get { return EditValue?.ToString() ?? string.Empty; }
		}
	}
}
