// Stand-in for DevExpress.Data.UnboundColumnType (DevExpress WinForms is not served): the kind of values an unbound
// column holds.
namespace DevExpress.Data
{
	public enum UnboundColumnType
	{
		Bound,
		Integer,
		Decimal,
		DateTime,
		String,
		Boolean,
		Object
	}
}
