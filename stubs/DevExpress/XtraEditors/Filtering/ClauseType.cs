// Stand-in for DevExpress.XtraEditors.Filtering.ClauseType (DevExpress WinForms is not served): the kinds of condition
// a filter editor offers.
namespace DevExpress.XtraEditors.Filtering
{
	public enum ClauseType
	{
		Equals,
		DoesNotEqual,
		Greater,
		GreaterOrEqual,
		Less,
		LessOrEqual,
		Between,
		NotBetween,
		Contains,
		DoesNotContain,
		BeginsWith,
		EndsWith,
		Like,
		NotLike,
		IsNull,
		IsNotNull,
		AnyOf,
		NoneOf
	}
}
