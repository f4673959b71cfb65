// Stand-in for DevExpress.XtraGrid.Columns.GridColumn, GridColumnCollection, GridColumnReadOnlyCollection and
// DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn (DevExpress WinForms is not served): a column of a view,
// shown as a DataGridView column bound to FieldName.
using System.Collections.ObjectModel;
using System.Linq;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraGrid.Columns
{
	public class GridColumn : DevExpress.Data.IDataColumnInfo
	{
		private bool visible;
		private int visibleIndex = -1;

		public string Name { get; set; }

		public string FieldName { get; set; }

		private string caption;

		public GridColumn()
		{
			OptionsColumn.ShowCaptionChanged = ShowHeaderText;
		}

		/// <summary>The header's text; a bound grid's header shows it as it changes.</summary>
		public string Caption
		{
			get { return caption; }
			set
			{
				caption = value;
				ShowHeaderText();
			}
		}

		/// <summary>The text the header shows: the caption, unless the column's options hide it.</summary>
		internal string HeaderText => OptionsColumn.ShowCaption ? GetCaption() : string.Empty;

		private void ShowHeaderText()
		{
			System.Windows.Forms.DataGridViewColumn shown = View?.GridControl?.Columns.Cast<System.Windows.Forms.DataGridViewColumn>().FirstOrDefault(c => c.Tag == this);
			if (shown != null)
				shown.HeaderText = HeaderText;
		}

		private int width = 100;

		/// <summary>The column's width; a shown column takes it on screen at once.</summary>
		public int Width
		{
			get { return width; }
			set
			{
				width = value;
				View?.GridControl?.ApplyColumnWidth(this);
			}
		}

		/// <summary>The width the column takes on screen; 0 while hidden.</summary>
		public int VisibleWidth => Visible ? Width : 0;

		public DevExpress.Utils.AppearanceObjectEx AppearanceCell { get; } = new DevExpress.Utils.AppearanceObjectEx();

		public DevExpress.Utils.AppearanceObjectEx AppearanceHeader { get; } = new DevExpress.Utils.AppearanceObjectEx();

		public int MaxWidth { get; set; }

		public OptionsColumn OptionsColumn { get; } = new OptionsColumn();

		/// <summary>Whether the column's values can be filtered by.</summary>
		public OptionsColumnFilter OptionsFilter { get; } = new OptionsColumnFilter();

		public string ToolTip { get; set; }

		public RepositoryItem ColumnEdit { get; set; }

		public object Tag { get; set; }

		public int AbsoluteIndex { get; internal set; }

		public bool Visible
		{
			get { return visible; }
			set
			{
				visible = value;
				if (value && visibleIndex < 0)
					visibleIndex = AbsoluteIndex;
				else if (!value)
				{
					visibleIndex = -1;
					// A column the grid shows leaves it at once; the columns that fill the grid are laid out again.
					System.Windows.Forms.DataGridViewColumn shown = View?.GridControl?.Columns.Cast<System.Windows.Forms.DataGridViewColumn>().FirstOrDefault(c => c.Tag == this);
					if (shown != null)
					{
						shown.Visible = false;
						View.GridControl.PerformLayout();
					}
				}
			}
		}

		public int VisibleIndex
		{
			get { return visibleIndex; }
			set
			{
				visibleIndex = value;
				visible = value >= 0;
			}
		}

		/// <summary>The caption, or the field name when none was set (one set empty stays empty).</summary>
		public string GetCaption() => Caption ?? FieldName;

		/// <summary>The width the header needs for its caption.</summary>
		/// <summary>Takes the width its caption and its rows' texts need.</summary>
		public void BestFit()
		{
			Width = GetBestWidth();
		}

		public int GetHeaderBestWidth() => System.Math.Max(MinWidth, System.Windows.Forms.TextRenderer.MeasureText(GetCaption() ?? string.Empty, System.Windows.Forms.Control.DefaultFont).Width + 8);

		public override string ToString() => GetCaption();

		public ColumnFilterMode FilterMode { get; set; }

		public int MinWidth { get; set; } = 20;

		public int ImageIndex { get; set; } = -1;

		/// <summary>Where the header image sits.</summary>
		public System.Drawing.StringAlignment ImageAlignment { get; set; }

		public DevExpress.Data.ColumnSortOrder SortOrder { get; set; }

		/// <summary>The index among the grouped columns; -1 when the rows are not grouped by this column.</summary>
		public int GroupIndex { get; set; } = -1;

		/// <summary>The width its caption and its rows' texts need, as BestFit gives it.</summary>
		public int GetBestWidth() => View is DevExpress.XtraGrid.Views.Grid.GridView grid ? grid.CalcColumnBestWidth(this) : GetHeaderBestWidth();

		/// <summary>Groups the view's rows by this column.</summary>
		public void Group() => GroupIndex = 0;

		/// <summary>Shows the view's rows ungrouped by this column.</summary>
		public void UnGroup() => GroupIndex = -1;

		/// <summary>The type of the column's values, found when the view makes its columns from the rows.</summary>
		public System.Type ColumnType { get; set; } = typeof(object);

		/// <summary>Set, the column is unbound: its view's CustomUnboundColumnData gives its values.</summary>
		public System.Type UnboundDataType { get; set; }

		/// <summary>The kind of an unbound column's values; setting it sets UnboundDataType (Bound: a bound column).</summary>
		public DevExpress.Data.UnboundColumnType UnboundType
		{
			get
			{
				if (UnboundDataType == null)
					return DevExpress.Data.UnboundColumnType.Bound;
				if (UnboundDataType == typeof(int))
					return DevExpress.Data.UnboundColumnType.Integer;
				if (UnboundDataType == typeof(decimal))
					return DevExpress.Data.UnboundColumnType.Decimal;
				if (UnboundDataType == typeof(System.DateTime))
					return DevExpress.Data.UnboundColumnType.DateTime;
				if (UnboundDataType == typeof(string))
					return DevExpress.Data.UnboundColumnType.String;
				if (UnboundDataType == typeof(bool))
					return DevExpress.Data.UnboundColumnType.Boolean;
				return DevExpress.Data.UnboundColumnType.Object;
			}
			set
			{
				switch (value)
				{
					case DevExpress.Data.UnboundColumnType.Bound: UnboundDataType = null; break;
					case DevExpress.Data.UnboundColumnType.Integer: UnboundDataType = typeof(int); break;
					case DevExpress.Data.UnboundColumnType.Decimal: UnboundDataType = typeof(decimal); break;
					case DevExpress.Data.UnboundColumnType.DateTime: UnboundDataType = typeof(System.DateTime); break;
					case DevExpress.Data.UnboundColumnType.String: UnboundDataType = typeof(string); break;
					case DevExpress.Data.UnboundColumnType.Boolean: UnboundDataType = typeof(bool); break;
					default: UnboundDataType = typeof(object); break;
				}
			}
		}

		/// <summary>The field the column sorts and groups by, when not its own.</summary>
		public string FieldNameSortGroup { get; set; }

		/// <summary>How the rows sort by the column: by value (default), by display text, or by CustomColumnSort.</summary>
		public ColumnSortMode SortMode { get; set; }

		/// <summary>The place among the sorted columns; -1 when the rows are not sorted by this column.</summary>
		public int SortIndex { get; set; } = -1;

		/// <summary>The view whose Columns hold the column.</summary>
		public DevExpress.XtraGrid.Views.Base.ColumnView View { get; internal set; }

		/// <summary>Where the column stays when the others scroll sideways.</summary>
		public FixedStyle Fixed { get; set; }

		/// <summary>How the column's rows are grouped (by value here).</summary>
		public ColumnGroupInterval GroupInterval { get; set; }

		/// <summary>The column's own filter condition; an empty one filters nothing.</summary>
		public ColumnFilterInfo FilterInfo { get; set; } = new ColumnFilterInfo();

		/// <summary>The column's handle: its place in the view's columns.</summary>
		public int ColumnHandle => AbsoluteIndex;

		/// <summary>The column's footer summaries.</summary>
		public GridColumnSummaryItemCollection Summary { get; } = new GridColumnSummaryItemCollection();

		/// <summary>The column's first footer summary (made when it has none).</summary>
		public GridColumnSummaryItem SummaryItem
		{
			get
			{
				if (Summary.Count == 0)
					Summary.Add(new GridColumnSummaryItem { FieldName = FieldName });
				return Summary[0];
			}
		}
	}

	public enum FixedStyle
	{
		None,
		Left,
		Right,
	}

	public class GridColumnCollection : Collection<GridColumn>
	{
		public DevExpress.XtraGrid.Views.Base.ColumnView View { get; internal set; }

		public GridColumn this[string fieldName] => this.FirstOrDefault(c => c.FieldName == fieldName) ?? this.FirstOrDefault(c => c.Name == fieldName);

		public GridColumn ColumnByFieldName(string fieldName) => this.FirstOrDefault(c => c.FieldName == fieldName);

		public GridColumn AddVisible(string fieldName, string caption = null)
		{
			var column = new GridColumn { FieldName = fieldName, Name = "col" + fieldName, Caption = caption };
			Add(column);
			column.Visible = true;
			return column;
		}

		public void AddRange(GridColumn[] columns)
		{
			foreach (GridColumn column in columns)
				Add(column);
		}

		protected override void InsertItem(int index, GridColumn item)
		{
			base.InsertItem(index, item);
			item.View = View;
			for (int i = 0; i < Count; i++)
				this[i].AbsoluteIndex = i;
		}

		/// <summary>Adds a column of the field (hidden until shown).</summary>
		public GridColumn AddField(string fieldName)
		{
			var column = new GridColumn { FieldName = fieldName, Name = "col" + fieldName };
			Add(column);
			return column;
		}
	}

	/// <summary>
	/// The columns a view shows, in their visible order; an index out of range gives null (the compare grid reads the
	/// column after its last one).
	/// </summary>
	public class GridColumnReadOnlyCollection : System.Collections.Generic.List<GridColumn>
	{
		public GridColumnReadOnlyCollection(System.Collections.Generic.IEnumerable<GridColumn> columns)
			: base(columns)
		{
		}

		public new GridColumn this[int index] => index < 0 || index >= Count ? null : base[index];
	}
}

namespace DevExpress.XtraGrid.Views.BandedGrid
{
	public class BandedGridColumn : DevExpress.XtraGrid.Columns.GridColumn
	{
		/// <summary>The line of its band the column stands on.</summary>
		public int RowIndex { get; set; }

		/// <summary>The cell fills the lines of its band below it.</summary>
		public bool AutoFillDown { get; set; }
	}
}
