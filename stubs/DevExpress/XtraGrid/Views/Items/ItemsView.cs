// Stand-in for DevExpress.XtraGrid.Views.Items.ItemsView and its event arguments (DevExpress WinForms is not served):
// a view of one HTML item a row. The template of each row is asked for through QueryItemTemplate and its elements
// customised through CustomizeItem; the grid draws the items one under another, each template's HTML drawn plainly
// (HtmlPlainText; ${Field} takes the row's field), the last at the bottom, and the mouse wheel scrolls them. Each drawn
// item's elements are customised through CustomizeItem too, and a click on an item's words raises ElementMouseClick for
// the innermost element there (none while it or a parent is disabled). A press on an item focuses its row; with content
// selection allowed, a drag over an item's words selects them (SelectedText); the grid's MouseUp is the view's. A refresh
// that changes the number of rows raises RowCountChanged.
using System;
using System.Collections.Generic;
using System.Linq;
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
		private int scrolledUp;
		private ItemsViewInfo viewInfo;
		private readonly List<Tuple<int, HtmlPlainText, System.Drawing.Rectangle>> drawnItems = new List<Tuple<int, HtmlPlainText, System.Drawing.Rectangle>>();
		private string selectedText;
		private int selectedRow = GridControl.InvalidRowHandle, selectionStart = -1, selectionEnd = -1;
		private bool selecting, dragged;

		public event EventHandler<QueryItemTemplateEventArgs> QueryItemTemplate;
		public event EventHandler<CustomizeItemArgs> CustomizeItem;
		public event EventHandler<ItemsViewHtmlElementEventArgs> ElementMouseClick;
		public event EventHandler<ColumnViewHyperlinkClickEventArgs> HyperlinkClick;
		public event EventHandler RowCountChanged;
		public event MouseEventHandler MouseUp;
		public event KeyEventHandler KeyDown;
		public event EventHandler FocusedRowObjectChanged;
		public event EventHandler SelectedTextChanged;

		public BorderStyles BorderStyle { get; set; }

		/// <summary>The keys pressed in the grid reach the view's KeyDown.</summary>
		protected override void OnGridControlChanged(GridControl prevControl)
		{
			base.OnGridControlChanged(prevControl);
			if (prevControl != null)
			{
				prevControl.KeyDown -= OnGridKeyDown;
				prevControl.Paint -= OnGridPaint;
				prevControl.MouseWheel -= OnGridMouseWheel;
				prevControl.MouseClick -= OnGridMouseClick;
				prevControl.MouseDown -= OnGridMouseDown;
				prevControl.MouseMove -= OnGridMouseMove;
				prevControl.MouseUp -= OnGridMouseUp;
			}
			if (GridControl != null)
			{
				GridControl.KeyDown += OnGridKeyDown;
				GridControl.Paint += OnGridPaint;
				GridControl.MouseWheel += OnGridMouseWheel;
				GridControl.MouseClick += OnGridMouseClick;
				GridControl.MouseDown += OnGridMouseDown;
				GridControl.MouseMove += OnGridMouseMove;
				GridControl.MouseUp += OnGridMouseUp;
			}
		}

		internal override bool ShowsCells => false;

		private const int Margin = 8, Padding = 6;

		/// <summary>The items, the last at the bottom of the grid, over what the grid drew.</summary>
		private void OnGridPaint (object sender, PaintEventArgs e)
		{
			System.Drawing.Rectangle client = GridControl.ClientRectangle;
			using (System.Drawing.SolidBrush back = new System.Drawing.SolidBrush(GridControl.BackgroundColor))
				e.Graphics.FillRectangle(back, client);
			List<HtmlPlainText> items = new List<HtmlPlainText>();
			List<int> heights = new List<int>();
			int width = client.Width - 2 * (Margin + Padding);
			for (int handle = 0; handle < RowCount; handle++)
			{
				object row = GetRow(handle);
				HtmlPlainText item = new HtmlPlainText(HtmlPlainText.Bind(GetItemTemplate(handle).Template, row));
				CustomizeItem?.Invoke(this, new CustomizeItemArgs(handle, row, item.Root));
				items.Add(item);
				heights.Add(item.Draw(e.Graphics, new System.Drawing.Rectangle(0, 0, width, 0), GridControl.Font, GridControl.ForeColor, true));
			}
			int total = heights.Sum(h => h + 2 * Padding + Margin) + Margin;
			scrolledUp = System.Math.Max(0, System.Math.Min(scrolledUp, total - client.Height));
			int y = System.Math.Min(Margin, client.Height - total + Margin) + scrolledUp;
			drawnItems.Clear();
			for (int i = 0; i < items.Count; i++)
			{
				System.Drawing.Rectangle box = new System.Drawing.Rectangle(Margin, y, client.Width - 2 * Margin, heights[i] + 2 * Padding);
				if (box.Bottom > 0 && box.Top < client.Height && heights[i] > 0)
				{
					if (items[i].BackColor != null)
						using (System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(items[i].BackColor.Value))
							e.Graphics.FillRectangle(brush, box);
					e.Graphics.DrawRectangle(System.Drawing.SystemPens.ControlLight, box);
					items[i].Draw(e.Graphics, new System.Drawing.Rectangle(Margin + Padding, y + Padding, width, heights[i]), GridControl.Font, GridControl.ForeColor, false);
					if (i == selectedRow)
						items[i].Highlight(e.Graphics, System.Math.Min(selectionStart, selectionEnd), System.Math.Max(selectionStart, selectionEnd));
					drawnItems.Add(Tuple.Create(i, items[i], box));
				}
				y += heights[i] + 2 * Padding + Margin;
			}
		}

		private void OnGridMouseClick (object sender, MouseEventArgs e)
		{
			if (dragged)
				return;
			foreach (Tuple<int, HtmlPlainText, System.Drawing.Rectangle> item in drawnItems.ToArray())
			{
				DxHtmlElement element = item.Item2.ElementAt(e.Location);
				if (element != null && !HtmlPlainText.IsDisabled(element))
					ElementMouseClick?.Invoke(this, new ItemsViewHtmlElementEventArgs(item.Item1, element));
				if (element != null)
					return;
			}
		}

		/// <summary>A press on an item focuses its row; the left button there starts a selection of its words.</summary>
		private void OnGridMouseDown (object sender, MouseEventArgs e)
		{
			Tuple<int, HtmlPlainText, System.Drawing.Rectangle> item = drawnItems.FirstOrDefault(i => i.Item3.Contains(e.Location));
			if (item == null)
				return;
			if (item.Item1 != FocusedRowHandle)
				DoChangeFocusedRow(FocusedRowHandle, item.Item1, false);
			if (e.Button != MouseButtons.Left || OptionsSelection.AllowContentSelection != DefaultBoolean.True)
				return;
			selecting = true;
			dragged = false;
			selectedRow = item.Item1;
			selectionStart = selectionEnd = item.Item2.WordAt(e.Location);
			SelectedText = null;
			Invalidate();
		}

		private void OnGridMouseMove (object sender, MouseEventArgs e)
		{
			Tuple<int, HtmlPlainText, System.Drawing.Rectangle> item = drawnItems.FirstOrDefault(i => i.Item1 == selectedRow);
			if (!selecting || e.Button != MouseButtons.Left || item == null)
				return;
			selectionEnd = item.Item2.WordAt(e.Location);
			dragged = dragged || selectionEnd != selectionStart;
			Invalidate();
		}

		/// <summary>A drag ends its selection (a click clears it); then the view's MouseUp is raised.</summary>
		private void OnGridMouseUp (object sender, MouseEventArgs e)
		{
			Tuple<int, HtmlPlainText, System.Drawing.Rectangle> item = drawnItems.FirstOrDefault(i => i.Item1 == selectedRow);
			if (selecting && e.Button == MouseButtons.Left)
			{
				selecting = false;
				if (!dragged)
					selectionStart = selectionEnd = -1;
				SelectedText = dragged && item != null ? item.Item2.SelectedText(System.Math.Min(selectionStart, selectionEnd), System.Math.Max(selectionStart, selectionEnd)) : null;
				Invalidate();
			}
			RaiseMouseUp(e);
		}

		private void OnGridMouseWheel (object sender, MouseEventArgs e)
		{
			scrolledUp += e.Delta / 4;
			Invalidate();
		}

		/// <summary>A rebinding that changed the number of rows raises RowCountChanged.</summary>
		protected override void VisualClientNotifyDataRefresh ()
		{
			base.VisualClientNotifyDataRefresh();
			if (RowCount == lastRowCount)
				return;
			lastRowCount = RowCount;
			selectedRow = GridControl.InvalidRowHandle;
			OnDataController_VisibleRowCountChanged(DataController, EventArgs.Empty);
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

		/// <summary>The text of the words selected in an item; null with none.</summary>
		public string SelectedText
		{
			get { return selectedText; }
			set
			{
				if (selectedText == value)
					return;
				selectedText = value;
				SelectedTextChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		protected override void RaiseFocusedRowChanged (int prevFocused, int focusedRowHandle)
		{
			base.RaiseFocusedRowChanged(prevFocused, focusedRowHandle);
			if (!IsDisposing)
				FocusedRowObjectChanged?.Invoke(this, EventArgs.Empty);
		}

		public new ItemsViewInfo ViewInfo
		{
			get { return viewInfo ?? (viewInfo = new ItemsViewInfo(this)); }
		}

		/// <summary>The template of the row: a new one, set by the QueryItemTemplate handlers.</summary>
		public HtmlTemplate GetItemTemplate (int rowHandle)
		{
			QueryItemTemplateEventArgs args = new QueryItemTemplateEventArgs(rowHandle, GetRow(rowHandle), new HtmlTemplate());
			QueryItemTemplate?.Invoke(this, args);
			CustomizeItem?.Invoke(this, new CustomizeItemArgs(rowHandle, args.Row, new DxHtmlRootElement { MakesMissingElements = true }));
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
			scrolledUp = 0;
			if (RowCount > 0)
				MakeRowVisibleCore(RowCount - 1, false);
			Invalidate();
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
