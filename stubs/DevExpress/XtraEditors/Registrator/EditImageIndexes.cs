// Stand-in for DevExpress.XtraEditors.Registrator.EditImageIndexes (DevExpress WinForms is not served): the toolbox
// image an editor registration names.
namespace DevExpress.XtraEditors.Registrator
{
	public enum EditImageIndexes
	{
		TextEdit,
		ButtonEdit,
		ComboBoxEdit,
		CheckEdit
	}
}
