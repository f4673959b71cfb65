// Stand-ins for DevExpress.XtraEditors.Filtering's filter columns (DevExpress WinForms is not served): the columns a
// filter editor offers conditions on, and which kind of conditions.
using System.Collections.ObjectModel;
using DevExpress.Data.Filtering.Helpers;

namespace DevExpress.XtraEditors.Filtering
{
	public abstract class FilterColumn
	{
		public abstract string FieldName { get; }

		public virtual FilterColumnClauseClass ClauseClass
		{
			get { return FilterColumnClauseClass.Generic; }
		}
	}

	public class FilterColumnCollection : Collection<FilterColumn>
	{
	}
}
