// Stand-in for DevExpress.XtraEditors.Filtering.FilterControl, FilterChangedEventArgs and ShowValueEditorEventArgs
// (DevExpress WinForms is not served): the filter editor. The stand-in edits the filter as text in the grid's filter
// syntax ("[SourceObject] LIKE 'a%'"); FilterChanged follows the text the user edits. The columns come from SourceControl.
using System;
using System.Windows.Forms;

namespace DevExpress.XtraEditors.Filtering
{
	public class FilterChangedEventArgs : EventArgs
	{
	}

	public class ShowValueEditorEventArgs : EventArgs
	{
		public ShowValueEditorEventArgs(string propertyName, BaseEdit editor)
		{
			PropertyName = propertyName;
			Editor = editor;
		}

		public string PropertyName { get; }

		public BaseEdit Editor { get; set; }
	}

	public delegate void FilterChangedEventHandler(object sender, FilterChangedEventArgs e);

	public delegate void ShowValueEditorEventHandler(object sender, ShowValueEditorEventArgs e);

	public class FilterControl : Control
	{
		private readonly TextBox text = new TextBox { Dock = DockStyle.Fill, Multiline = true };
		private IFilteredComponent sourceControl;
		private WinFilterTreeNodeModel model;

		public FilterControl()
		{
			Controls.Add(text);
			text.TextChanged += (sender, e) =>
			{
				if (!settingFilterString)
					FilterChanged?.Invoke(this, new FilterChangedEventArgs());
			};
		}

		private bool settingFilterString;

		public event FilterChangedEventHandler FilterChanged;

		public event ShowValueEditorEventHandler BeforeShowValueEditor;

		public string FilterString
		{
			get { return text.Text; }
			set
			{
				// (A filter set from code is no change the user made.)
				settingFilterString = true;
				try
				{
					text.Text = value ?? string.Empty;
				}
				finally
				{
					settingFilterString = false;
				}
			}
		}

		public bool AllowCreateDefaultClause { get; set; } = true;

		public BaseEdit ActiveEditor
		{
			get { return null; }
		}

		public IFilteredComponent SourceControl
		{
			get { return sourceControl; }
			set
			{
				sourceControl = value;
				FilterColumns = value?.CreateFilterColumnCollection() ?? new FilterColumnCollection();
			}
		}

		public FilterColumnCollection FilterColumns { get; private set; } = new FilterColumnCollection();

		public FilterColumn DefaultColumn { get; private set; }

		public void SetDefaultColumn(FilterColumn column)
		{
			DefaultColumn = column;
		}

		public WinFilterTreeNodeModel Model
		{
			get { return model ?? (model = CreateModel()); }
		}

		protected virtual WinFilterTreeNodeModel CreateModel()
		{
			return new WinFilterTreeNodeModel(this);
		}

		protected void RaiseBeforeShowValueEditor(ShowValueEditorEventArgs e)
		{
			BeforeShowValueEditor?.Invoke(this, e);
		}
	}
}
