// Stand-in for DevExpress.XtraGrid.Views.BandedGrid.GridBand, its collections and options (DevExpress WinForms is not
// served): a band groups columns of a banded view under one header; a column's RowIndex is its line within the band.
// The stand-in shows the columns side by side in the grid's rows.
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid.Views.BandedGrid
{
	public class OptionsBand
	{
		public bool FixedWidth { get; set; }
	}

	public class GridBand
	{
		public string Caption { get; set; }

		public int Width { get; set; } = 100;

		public int MinWidth { get; set; } = 20;

		public OptionsBand OptionsBand { get; } = new OptionsBand();

		public GridBandColumnCollection Columns { get; } = new GridBandColumnCollection();
	}

	public class GridBandCollection : Collection<GridBand>
	{
		public GridBand Add()
		{
			GridBand band = new GridBand();
			Add(band);
			return band;
		}
	}

	public class GridBandColumnCollection : Collection<BandedGridColumn>
	{
	}

	/// <summary>The columns of a banded view: its view's columns, made as banded columns.</summary>
	public class BandedGridColumnCollection : IEnumerable<BandedGridColumn>
	{
		private readonly GridColumnCollection columns;

		internal BandedGridColumnCollection(GridColumnCollection columns)
		{
			this.columns = columns;
		}

		public int Count => columns.Count;

		public BandedGridColumn this[string fieldName] => (BandedGridColumn)columns[fieldName];

		public void Add(BandedGridColumn column) => columns.Add(column);

		public IEnumerator<BandedGridColumn> GetEnumerator() => columns.OfType<BandedGridColumn>().GetEnumerator();

		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

		public BandedGridColumn AddVisible(string fieldName)
		{
			BandedGridColumn column = new BandedGridColumn { FieldName = fieldName, Name = "col" + fieldName };
			columns.Add(column);
			column.Visible = true;
			return column;
		}
	}
}
