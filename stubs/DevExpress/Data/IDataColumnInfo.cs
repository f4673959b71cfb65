// Stand-in for DevExpress.Data.IDataColumnInfo (DevExpress WinForms is not served): a column as data code sees it.
namespace DevExpress.Data
{
	public interface IDataColumnInfo
	{
		string Caption { get; }

		string FieldName { get; }
	}
}
