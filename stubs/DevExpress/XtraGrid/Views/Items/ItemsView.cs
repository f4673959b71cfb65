// Stand-in for DevExpress.XtraGrid.Views.Items.ItemsView and its event arguments (DevExpress WinForms is not served):
// a view of one HTML item a row. The template of each row is asked for through QueryItemTemplate and its elements
// customised through CustomizeItem; the HTML is not rendered, so no element is clicked here. A refresh that changes
// the number of rows raises RowCountChanged.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Html;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Base.ViewInfo;

namespace DevExpress.XtraGrid.Views.Items
{
	public class ItemsView : ColumnView
	{
		private int lastRowCount;
		private ItemsViewInfo viewInfo;

		public event EventHandler<QueryItemTemplateEventArgs> QueryItemTemplate;
		public event EventHandler<CustomizeItemArgs> CustomizeItem;
		public event EventHandler<ItemsViewHtmlElementEventArgs> ElementMouseClick;
		public event EventHandler<ColumnViewHyperlinkClickEventArgs> HyperlinkClick;
		public event EventHandler RowCountChanged;
		public event MouseEventHandler MouseUp;
		public event KeyEventHandler KeyDown;

		public BorderStyles BorderStyle { get; set; }

		/// <summary>The keys pressed in the grid reach the view's KeyDown.</summary>
		protected override void OnGridControlChanged(GridControl prevControl)
		{
			base.OnGridControlChanged(prevControl);
			if (prevControl != null)
				prevControl.KeyDown -= OnGridKeyDown;
			if (GridControl != null)
				GridControl.KeyDown += OnGridKeyDown;
		}

		private void OnGridKeyDown(object sender, KeyEventArgs e)
		{
			KeyDown?.Invoke(this, e);
		}

		public object HtmlImages { get; set; }

		public ItemsViewOptionsSelection OptionsSelection { get; } = new ItemsViewOptionsSelection();

		public object FocusedRowObject
		{
			get { return GetFocusedRow(); }
			set
			{
				int handle = FindRow(value);
				if (handle >= 0)
					DoChangeFocusedRow(FocusedRowHandle, handle, false);
			}
		}

		public string SelectedText { get; set; }

		public new ItemsViewInfo ViewInfo
		{
			get { return viewInfo ?? (viewInfo = new ItemsViewInfo(this)); }
		}

		/// <summary>The template of the row: a new one, set by the QueryItemTemplate handlers.</summary>
		public HtmlTemplate GetItemTemplate (int rowHandle)
		{
			QueryItemTemplateEventArgs args = new QueryItemTemplateEventArgs(rowHandle, GetRow(rowHandle), new HtmlTemplate());
			QueryItemTemplate?.Invoke(this, args);
			CustomizeItem?.Invoke(this, new CustomizeItemArgs(rowHandle, args.Row, new DxHtmlRootElement()));
			return args.Template;
		}

		public new virtual void RefreshData ()
		{
			base.RefreshData();
			if (RowCount != lastRowCount)
				OnDataController_VisibleRowCountChanged(DataController, EventArgs.Empty);
		}

		public void RefreshRow (int rowHandle)
		{
			Invalidate();
		}

		public void Invalidate ()
		{
			GridControl?.Invalidate();
		}

		public void MoveLastVisible ()
		{
			if (RowCount > 0)
				DoChangeFocusedRow(FocusedRowHandle, RowCount - 1, false);
		}

		public void ScrollToEnd ()
		{
			if (RowCount > 0)
				MakeRowVisibleCore(RowCount - 1, false);
		}

		protected virtual void DoChangeFocusedRow (int oldFocusedRow, int newFocusedRow, bool hotTrackedChanged)
		{
			FocusedRowHandle = newFocusedRow;
			MakeRowVisibleCore(newFocusedRow, false);
		}

		protected virtual void MakeRowVisibleCore (int rowHandle, bool bringToTop)
		{
			MakeRowVisible(rowHandle);
		}

		protected virtual void OnDataController_VisibleRowCountChanged (object sender, EventArgs e)
		{
			lastRowCount = RowCount;
			RowCountChanged?.Invoke(this, EventArgs.Empty);
		}

		protected void RaiseMouseUp (MouseEventArgs e)
		{
			MouseUp?.Invoke(this, e);
		}
	}

	public class ItemsViewInfo : BaseViewInfo
	{
		public ItemsViewInfo (ItemsView view)
			: base(view)
		{
		}

		/// <summary>The measured size of each row's item, kept until the view is made dirty.</summary>
		public Dictionary<int, System.Drawing.Size> ItemsMeasureInfo { get; } = new Dictionary<int, System.Drawing.Size>();

		public bool IsDirty { get; private set; }

		public void SetDirty ()
		{
			IsDirty = true;
		}
	}

	public class ItemsViewOptionsSelection
	{
		public DefaultBoolean AllowContentSelection { get; set; }
	}

	public class QueryItemTemplateEventArgs : EventArgs
	{
		public QueryItemTemplateEventArgs (int rowHandle, object row, HtmlTemplate template)
		{
			RowHandle = rowHandle;
			Row = row;
			Template = template;
		}

		public int RowHandle { get; }

		public object Row { get; }

		public HtmlTemplate Template { get; }
	}

	public class CustomizeItemArgs : EventArgs
	{
		public CustomizeItemArgs (int rowHandle, object row, DxHtmlRootElement element)
		{
			RowHandle = rowHandle;
			Row = row;
			Element = element;
		}

		public int RowHandle { get; }

		public object Row { get; }

		public DxHtmlRootElement Element { get; }
	}

	public class ItemsViewHtmlElementEventArgs : EventArgs
	{
		public ItemsViewHtmlElementEventArgs (int rowHandle, DxHtmlElement element)
		{
			RowHandle = rowHandle;
			Element = element;
		}

		public int RowHandle { get; }

		public DxHtmlElement Element { get; }

		public string ElementId
		{
			get { return Element?.Id; }
		}
	}
}

namespace DevExpress.XtraGrid.Views.Base
{
	public class ColumnViewHyperlinkClickEventArgs : EventArgs
	{
		public ColumnViewHyperlinkClickEventArgs (int rowHandle, string link, string text)
		{
			RowHandle = rowHandle;
			Link = link;
			Text = text;
		}

		public int RowHandle { get; }

		public string Link { get; }

		public string Text { get; }

		/// <summary>The address of the link clicked.</summary>
		public string Href => Link;

		public bool Handled { get; set; }
	}
}
