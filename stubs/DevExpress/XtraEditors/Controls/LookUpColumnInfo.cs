// Stand-in for DevExpress.XtraEditors.Controls.LookUpColumnInfo (DevExpress WinForms is not served): a column of a
// lookup editor's drop-down, by the data field it shows.
using System.Collections.ObjectModel;

namespace DevExpress.XtraEditors.Controls
{
	public class LookUpColumnInfo
	{
		public LookUpColumnInfo(string fieldName)
		{
			FieldName = fieldName;
		}

		public string FieldName { get; set; }

		/// <summary>The column's width in the drop-down (BestFit sets it to the widest text).</summary>
		public int Width { get; set; } = 100;
	}

	public class LookUpColumnInfoCollection : Collection<LookUpColumnInfo>
	{
	}
}
