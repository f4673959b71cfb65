// Stand-ins for the repository items of DevExpress' button and popup editors (DevExpress WinForms is not served): the
// settings callers give ButtonEdit, PopupContainerEdit and LookUpEdit.
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.ListControls;
using DevExpress.XtraEditors.Registrator;

namespace DevExpress.XtraEditors.Repository
{
	public class RepositoryItemButtonEdit : RepositoryItemTextEdit
	{
		public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();

		public TextEditStyles TextEditStyle { get; set; }

		public string NullText { get; set; }

		public string NullValuePrompt { get; set; }

		public event ButtonPressedEventHandler ButtonClick;

		/// <summary>Raised as a button is drawn; a handler may change how.</summary>
		public event CustomDrawButtonEventHandler CustomDrawButton;

		public BorderStyles BorderStyle { get; set; }

		internal void RaiseCustomDrawButton(object sender, CustomDrawButtonEventArgs e)
		{
			CustomDrawButton?.Invoke(sender, e);
		}

		protected virtual EditorClassInfo EditorClassInfo
		{
			get { return null; }
		}

		/// <summary>The editor type these settings' registration names (a grid's in-place editor of its column); null for none.</summary>
		internal System.Type EditorType => EditorClassInfo?.EditorType;

		/// <summary>The text a cell of these settings shows: its editor class's view info's where it has one.</summary>
		public override string GetDisplayText(object editValue)
		{
			System.Type viewInfoType = EditorClassInfo?.ViewInfoType;
			if (viewInfoType == null || !typeof(DevExpress.XtraEditors.ViewInfo.BaseEditViewInfo).IsAssignableFrom(viewInfoType))
				return base.GetDisplayText(editValue);
			DevExpress.XtraEditors.ViewInfo.BaseEditViewInfo viewInfo = (DevExpress.XtraEditors.ViewInfo.BaseEditViewInfo)System.Activator.CreateInstance(viewInfoType, this);
			try
			{
				viewInfo.EditValue = editValue;
				return viewInfo.DisplayText;
			}
			finally
			{
				viewInfo.Dispose();
			}
		}

		internal void RaiseButtonClick(object sender, EditorButton button)
		{
			ButtonClick?.Invoke(sender, new ButtonPressedEventArgs(button));
		}
	}

	public class RepositoryItemPopupBaseEdit : RepositoryItemButtonEdit
	{
		public Size PopupFormMinSize { get; set; }

		public bool ShowPopupCloseButton { get; set; } = true;

		public bool PopupSizeable { get; set; } = true;
	}

	public class RepositoryItemMemoPopupEdit : RepositoryItemPopupBaseEdit
	{
	}

	public class RepositoryItemPopupContainerEdit : RepositoryItemPopupBaseEdit
	{
		public PopupContainerControl PopupControl { get; set; }
	}

	public class RepositoryItemPopupBaseAutoSearchEdit : RepositoryItemPopupBaseEdit
	{
		public bool ImmediatePopup { get; set; }

		public bool CaseSensitiveSearch { get; set; }
	}

	public class RepositoryItemLookUpEditBase : RepositoryItemPopupBaseAutoSearchEdit
	{
		private LookUpListDataAdapter dataAdapter;
		private object dataSource;

		public string DisplayMember { get; set; }

		public string ValueMember { get; set; }

		public int DropDownRows { get; set; } = 7;

		public object DataSource
		{
			get { return dataSource; }
			set
			{
				dataSource = value;
				DataAdapter.Refresh();
			}
		}

		public event ProcessNewValueEventHandler ProcessNewValue;

		public LookUpListDataAdapter DataAdapter
		{
			get { return dataAdapter ?? (dataAdapter = CreateDataAdapter()); }
		}

		protected virtual LookUpListDataAdapter CreateDataAdapter()
		{
			return new LookUpListDataAdapter((RepositoryItemLookUpEdit)this);
		}

		public IList Rows
		{
			get { return dataSource as IList ?? new object[0]; }
		}

		/// <summary>
		/// The text a row shows: its DisplayMember property, else the row itself as text.
		/// </summary>
		public override string GetDisplayText(object row)
		{
			if (row == null)
				return string.Empty;
			if (!string.IsNullOrEmpty(DisplayMember))
			{
				var property = row.GetType().GetProperty(DisplayMember);
				if (property != null)
					return Convert.ToString(property.GetValue(row, null));
			}
			return row.ToString();
		}

		/// <summary>
		/// The first row whose display text is the given text (case as CaseSensitiveSearch says), else null.
		/// </summary>
		public object GetDataSourceRowByDisplayValue(object displayValue)
		{
			string text = Convert.ToString(displayValue);
			StringComparison comparison = CaseSensitiveSearch ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
			foreach (object row in Rows)
			{
				if (string.Equals(GetDisplayText(row), text, comparison))
					return row;
			}
			return null;
		}

		internal bool RaiseProcessNewValue(object sender, string text)
		{
			ProcessNewValueEventArgs e = new ProcessNewValueEventArgs(text);
			ProcessNewValue?.Invoke(sender, e);
			return e.Handled;
		}
	}

	public class RepositoryItemLookUpEdit : RepositoryItemLookUpEditBase
	{
		public LookUpColumnInfoCollection Columns { get; } = new LookUpColumnInfoCollection();

		public bool ShowHeader { get; set; } = true;

		public bool ShowLines { get; set; } = true;

		public bool UseDropDownRowsAsMaxCount { get; set; }

		public bool ShowFooter { get; set; } = true;

		/// <summary>
		/// Makes the columns anew, one for each field of DataSource's rows; rows that are plain values (a list of strings)
		/// have one field, "Column", the row itself. The drop-down calls it when it first opens with no columns.
		/// </summary>
		public virtual void PopulateColumns()
		{
			Columns.Clear();
			if (DataSource == null)
				return;
			Type rowType = ListBindingHelper.GetListItemType(DataSource);
			if (rowType == typeof(string) || rowType.IsPrimitive)
			{
				Columns.Add(new LookUpColumnInfo("Column"));
				return;
			}
			foreach (System.ComponentModel.PropertyDescriptor field in ListBindingHelper.GetListItemProperties(DataSource))
				Columns.Add(new LookUpColumnInfo(field.Name));
		}

		/// <summary>Makes each column as wide as the widest text it shows for the rows of DataSource.</summary>
		public void BestFit()
		{
			System.Collections.IEnumerable rows = DataSource as System.Collections.IEnumerable;
			foreach (LookUpColumnInfo column in Columns)
			{
				int width = 0;
				if (rows != null)
					foreach (object row in rows)
					{
						object value = row?.GetType().GetProperty(column.FieldName)?.GetValue(row) ?? row;
						width = System.Math.Max(width, System.Windows.Forms.TextRenderer.MeasureText(System.Convert.ToString(value), System.Windows.Forms.Control.DefaultFont).Width);
					}
				column.Width = width + 8;
			}
		}
	}
}
