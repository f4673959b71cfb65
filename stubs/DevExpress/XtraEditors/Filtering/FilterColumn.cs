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

		public virtual string ColumnCaption { get; private set; }

		public void SetColumnCaption(string caption)
		{
			ColumnCaption = caption;
		}
	}

	/// <summary>
	/// A column of a filtered control, by field name and caption.
	/// </summary>
	public class UnboundFilterColumn : FilterColumn
	{
		private readonly string fieldName;

		public UnboundFilterColumn(string caption, string fieldName)
		{
			this.fieldName = fieldName;
			SetColumnCaption(caption);
		}

		public override string FieldName
		{
			get { return fieldName; }
		}
	}

	public class FilterColumnCollection : Collection<FilterColumn>
	{
		/// <summary>
		/// The column of that field name, or null.
		/// </summary>
		public FilterColumn this[string fieldName]
		{
			get
			{
				foreach (FilterColumn column in this)
					if (column.FieldName == fieldName)
						return column;
				return null;
			}
		}
	}
}
