// Stand-ins for DevExpress.XtraEditors.ViewInfo types (DevExpress WinForms is not served): named by editor
// registrations only.
namespace DevExpress.XtraEditors.ViewInfo
{
	public class ButtonEditViewInfo : BaseEditViewInfo
	{
		public ButtonEditViewInfo()
		{
		}

		public ButtonEditViewInfo(DevExpress.XtraEditors.Repository.RepositoryItem item)
			: base(item)
		{
		}
	}

	public class LookUpEditViewInfo : ButtonEditViewInfo
	{
	}
}
