// Stand-in for DevExpress.XtraBars.Navigation.AccordionControl (DevExpress WinForms is not served): a list of element
// headers drawn one under another, below the filter box (the text, or the element's HTML template of its style drawn
// plainly with ${Field} from the element), with a group's items under it
// when it is expanded or its header hidden. A click selects an item (when AllowItemSelection and IsSelectableAccordionElement
// allow it) or raises ElementClick; a click on the right end of a row clicks its context buttons (one 20-pixel cell each, framed on the row under the mouse
// or selected);
// the mouse over a header raises HtmlElementMouseOver/Out; F2 and other keys reach the derived control.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.Utils.Html;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.ViewInfo;

namespace DevExpress.XtraBars.Navigation
{
	public class AccordionControl : XtraScrollableControl
	{
		private AccordionControlViewInfo viewInfo;
		private AccordionControlHandler handler;
		private AccordionControlElement selectedElement;
		private AccordionElementBaseViewInfo hovered;
		private Control filterControl;
		private string filterText = string.Empty;
		private readonly ToolTip contextButtonTip = new ToolTip();
		private int updateCount;

		public AccordionControl ()
		{
			Elements = new AccordionControlElementCollection(this);
			KeyNavHelper = new AccordionKeyNavHelper();
			SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.Selectable, true);
		}

		public event EventHandler<QueryAccordionHtmlElementDataEventArgs> QueryHtmlElementData;
		public event EventHandler<ElementClickEventArgs> ElementClick;
		public event EventHandler<AccordionHtmlElementEventArgs> HtmlElementMouseOver;
		public event EventHandler<AccordionHtmlElementEventArgs> HtmlElementMouseOut;
		public event EventHandler<AccordionHtmlElementEventArgs> HtmlElementMouseUp;
		public event EventHandler<AccordionControlPaintEventArgs> PaintEx;
		public event EventHandler<ContextItemClickEventArgs> ContextButtonClick;
		public event EventHandler<CustomDrawElementEventArgs> CustomDrawElement;
		public event EventHandler<SelectedElementChangedEventArgs> SelectedElementChanged;

		public AccordionControlElementCollection Elements { get; }

		public AccordionControlHtmlTemplates HtmlTemplates { get; } = new AccordionControlHtmlTemplates();

		/// <summary>
		/// These appearances are never applied here, since rows are painted with Font, ForeColor
		/// and system colors, unlike DevExpress, which paints headers with them.
		/// </summary>
		public AccordionControlAppearances Appearance { get; } = new AccordionControlAppearances();

		public ContextItemCollection ItemContextButtons { get; } = new ContextItemCollection();

		/// <summary>
		/// ScrollBarMode, ViewType, DistanceBetweenRootGroups and the two expand-button flags below
		/// are only stored in this stub and nothing reads them, unlike DevExpress, where they
		/// change how the control is laid out and drawn.
		/// </summary>
		public ScrollBarMode ScrollBarMode { get; set; }

		public ExpandElementMode ExpandElementMode { get; set; } = ExpandElementMode.Multiple;

		public AccordionControlViewType ViewType { get; set; }

		public int DistanceBetweenRootGroups { get; set; }

		public bool AllowItemSelection { get; set; }

		public bool ExpandItemOnHeaderClick { get; set; } = true;

		public bool ExpandGroupOnHeaderClick { get; set; } = true;

		public bool ShowGroupExpandButtons { get; set; } = true;

		public bool ShowItemExpandButtons { get; set; } = true;

		/// <summary>
		/// This hides the Control border property and is only stored, so no frame is drawn from it,
		/// unlike DevExpress, where it sets the control's border.
		/// </summary>
		public new BorderStyles BorderStyle { get; set; }

		public ShowFilterControl ShowFilterControl { get; set; }

		public Control FilterControl
		{
			get { return filterControl; }
			set
			{
				if (filterControl != null)
					Controls.Remove(filterControl);
				filterControl = value;
				if (filterControl != null)
					Controls.Add(filterControl);
				UpdateFilterControlState(true);
			}
		}

		public AccordionKeyNavHelper KeyNavHelper { get; }

		/// <summary>
		/// Images and ToolTipController are only stored in this stub: no element image is drawn and
		/// no DevExpress tooltip is shown.
		/// </summary>
		public object Images { get; set; }

		public ToolTipController ToolTipController { get; set; }

		/// <summary>The elements shown, one row each, top to bottom.</summary>
		public IEnumerable<AccordionControlElement> ShownElements
		{
			get { return Elements.SelectMany(ShownUnder); }
		}

		/// <summary>The captions of the rows shown.</summary>
		public string[] ShownItems
		{
			get { return ShownElements.Select(e => e.Text).ToArray(); }
		}

		/// <summary>The element whose row is at the point (client coordinates).</summary>
		public AccordionControlHitInfo CalcHitInfo (Point point)
		{
			return new AccordionControlHitInfo(ControlInfo.HitTest(point)?.Element);
		}

		public void Clear ()
		{
			Elements.Clear();
		}

		public void ExpandAll ()
		{
			foreach (AccordionControlElement element in Elements)
				element.Expanded = true;
			OnElementsChanged();
		}

		/// <summary>Shows the filter control (when there is one) and moves the focus to it.</summary>
		public void ShowFilter ()
		{
			if (filterControl == null)
				return;
			filterControl.Visible = true;
			filterControl.Focus();
		}

		public void BeginUpdate ()
		{
			updateCount++;
		}

		public void EndUpdate ()
		{
			if (updateCount > 0 && --updateCount == 0)
				OnElementsChanged();
		}

		/// <summary>Shows only the elements whose text holds the text typed in the filter box (a group, with those of its items that do).</summary>
		internal void ApplyFilter (string text)
		{
			filterText = text ?? string.Empty;
			OnElementsChanged();
		}

		private bool MatchesFilter (AccordionControlElement element)
		{
			return (element.Text ?? string.Empty).IndexOf(filterText, StringComparison.OrdinalIgnoreCase) >= 0 || element.Elements.Any(MatchesFilter);
		}

		private IEnumerable<AccordionControlElement> ShownUnder (AccordionControlElement element)
		{
			if (!element.Visible || !MatchesFilter(element))
				return Enumerable.Empty<AccordionControlElement>();
			IEnumerable<AccordionControlElement> self = element.Style == ElementStyle.Item || element.HeaderVisible ? new[] { element } : Enumerable.Empty<AccordionControlElement>();
			return element.Expanded || !element.HeaderVisible ? self.Concat(element.Elements.SelectMany(ShownUnder)) : self;
		}

		public ScaleDPI ScaleDPI
		{
			get { return new ScaleDPI(null); }
		}

		public AccordionControlViewInfo ControlInfo
		{
			get { return viewInfo ?? (viewInfo = (AccordionControlViewInfo)CreateViewInfo()); }
		}

		public AccordionControlViewInfo ViewInfo
		{
			get { return ControlInfo; }
		}

		protected AccordionControlHandler Handler
		{
			get { return handler ?? (handler = CreateHandler()); }
		}

		public AccordionControlElement SelectedElement
		{
			get { return selectedElement; }
			set { SetSelectedElement(value); }
		}

		public void SetSelectedElement (AccordionControlElement element)
		{
			if (element == selectedElement)
				return;
			selectedElement = element;
			KeyNavHelper.SelectedElement = element;
			Invalidate();
			SelectedElementChanged?.Invoke(this, new SelectedElementChangedEventArgs(element));
		}

		/// <summary>The value the HTML template of the element asks for by name.</summary>
		public object QueryElementData (AccordionControlElement element, string fieldName)
		{
			QueryAccordionHtmlElementDataEventArgs args = new QueryAccordionHtmlElementDataEventArgs(element, fieldName);
			QueryHtmlElementData?.Invoke(this, args);
			return args.Value;
		}

		public void RaiseContextButtonClick (ContextItem item, AccordionControlElement element)
		{
			ContextButtonClick?.Invoke(this, new ContextItemClickEventArgs(item, element));
		}

		protected void UpdateFilterControlState (bool visible)
		{
			if (filterControl != null)
				filterControl.Visible = ShowFilterControl != ShowFilterControl.Never && visible;
		}

		protected virtual BaseStyleControlViewInfo CreateViewInfo ()
		{
			return new AccordionControlViewInfo(this);
		}

		protected virtual AccordionControlHandler CreateHandler ()
		{
			return new AccordionControlHandler(ControlInfo);
		}

		protected virtual bool IsSelectableAccordionElement (AccordionControlElement element)
		{
			return AllowItemSelection && element.Style == ElementStyle.Item;
		}

		internal void OnElementsChanged ()
		{
			if (updateCount > 0)
				return;
			// An element taken out of the control is no longer selected; no selection was made, so no SelectedElementChanged.
			if (selectedElement != null && !Elements.Contains(selectedElement))
				selectedElement = KeyNavHelper.SelectedElement = null;
			PerformLayout();
			Invalidate();
		}

		protected override void OnLayout (LayoutEventArgs levent)
		{
			base.OnLayout(levent);
			if (Elements != null)
				ControlInfo.CalcLayout();
		}

		protected override void OnPaint (PaintEventArgs e)
		{
			base.OnPaint(e);
			GraphicsCache cache = new GraphicsCache(e.Graphics);
			foreach (AccordionControlElement element in ShownElements)
			{
				AccordionElementBaseViewInfo info = ControlInfo.GetElementInfo(element);
				Rectangle bounds = info.RealHeaderBounds;
				Action drawBackground = () => e.Graphics.FillRectangle(element == selectedElement ? SystemBrushes.Highlight : SystemBrushes.Window, bounds);
				CustomDrawElementEventArgs args = new CustomDrawElementEventArgs(element, drawBackground);
				CustomDrawElement?.Invoke(this, args);
				if (args.Handled)
					continue;
				drawBackground();
				Color color = element == selectedElement ? SystemColors.HighlightText : ForeColor;
				HtmlTemplate template = element.Style == ElementStyle.Item ? HtmlTemplates.Item : HtmlTemplates.Group;
				if (template.Template.Length > 0)
					new HtmlPlainText(HtmlPlainText.Bind(template.Template, element)).Draw(e.Graphics, info.HeaderContentBounds, Font, color, false);
				else
					TextRenderer.DrawText(e.Graphics, element.Text ?? string.Empty, Font, info.HeaderContentBounds, color, TextFormatFlags.WordBreak | TextFormatFlags.EndEllipsis);
				if (element.Style == ElementStyle.Item && (element == selectedElement || info == hovered))
					for (int i = 0; i < ItemContextButtons.Count; i++)
					{
						// The item's context buttons show on the row under the mouse or selected, framed at its right end where
						// a click finds them (their images are blank here: each shows its tooltip's first letter).
						Rectangle cell = ContextButtonBounds(bounds, ItemContextButtons.Count - 1 - i);
						ControlPaint.DrawBorder(e.Graphics, cell, color, ButtonBorderStyle.Solid);
						TextRenderer.DrawText(e.Graphics, (ItemContextButtons[i].ToolTip ?? " ").Substring(0, 1), Font, cell, color, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
					}
			}
			PaintEx?.Invoke(this, new AccordionControlPaintEventArgs(cache));
		}

		private static Rectangle ContextButtonBounds (Rectangle row, int fromRight)
		{
			return new Rectangle(row.Right - 20 * (fromRight + 1) + 1, row.Y + Math.Max(0, (row.Height - 18) / 2), 18, Math.Min(18, row.Height));
		}

		protected override void OnMouseMove (MouseEventArgs e)
		{
			base.OnMouseMove(e);
			AccordionElementBaseViewInfo info = ControlInfo.HitTest(e.Location);
			int button = info == null ? -1 : (info.RealHeaderBounds.Right - e.X) / 20;
			string tip = info != null && info.Element.Style == ElementStyle.Item && button < ItemContextButtons.Count ? ItemContextButtons[ItemContextButtons.Count - 1 - button].ToolTip : null;
			if (tip != contextButtonTip.GetToolTip(this))
				contextButtonTip.SetToolTip(this, tip);
			if (info == hovered)
				return;
			// The DxHtmlElement argument is always null in this stub, while DevExpress passes the
			// template element under the mouse.
			if (hovered != null)
				HtmlElementMouseOut?.Invoke(this, new AccordionHtmlElementEventArgs(hovered.Element, null));
			hovered = info;
			ControlInfo.HoverInfo.ItemInfo = info;
			if (hovered != null)
				HtmlElementMouseOver?.Invoke(this, new AccordionHtmlElementEventArgs(hovered.Element, null));
			Invalidate();
		}

		protected override void OnMouseLeave (EventArgs e)
		{
			base.OnMouseLeave(e);
			if (hovered != null)
				HtmlElementMouseOut?.Invoke(this, new AccordionHtmlElementEventArgs(hovered.Element, null));
			hovered = null;
			ControlInfo.HoverInfo.ItemInfo = null;
		}

		protected override void OnMouseUp (MouseEventArgs e)
		{
			base.OnMouseUp(e);
			AccordionElementBaseViewInfo info = ControlInfo.HitTest(e.Location);
			if (info == null)
				return;
			int button = (info.RealHeaderBounds.Right - e.X) / 20;
			if (button < info.Element.ContextButtons.Count)
			{
				info.Element.ContextButtons[info.Element.ContextButtons.Count - 1 - button].PerformClick(info.Element);
				return;
			}
			if (info.Element.Style == ElementStyle.Item && button < ItemContextButtons.Count)
			{
				RaiseContextButtonClick(ItemContextButtons[ItemContextButtons.Count - 1 - button], info.Element);
				return;
			}
			AccordionHtmlElementEventArgs up = new AccordionHtmlElementEventArgs(info.Element, null);
			HtmlElementMouseUp?.Invoke(this, up);
			if (up.Handled)
				return;
			ElementClickEventArgs click = new ElementClickEventArgs(info.Element);
			ElementClick?.Invoke(this, click);
			if (click.Handled)
				return;
			// This method does not check Enabled, so a disabled element still raises ElementClick,
			// is selected and expands here, unlike DevExpress, where a disabled element does not
			// respond to clicks.
			if (IsSelectableAccordionElement(info.Element))
				SetSelectedElement(info.Element);
			bool expand = info.Element.Style == ElementStyle.Item ? ExpandItemOnHeaderClick : ExpandGroupOnHeaderClick;
			if (expand && (info.Element.ContentContainer != null || info.Element.Elements.Count > 0))
			{
				if (ExpandElementMode == ExpandElementMode.Single && !info.Element.Expanded)
					foreach (AccordionControlElement other in Elements)
						other.Expanded = false;
				info.Element.Expanded = !info.Element.Expanded;
				OnElementsChanged();
			}
		}
	}

	public class AccordionControlHitInfo
	{
		public AccordionControlHitInfo (AccordionControlElement element)
		{
			Element = element;
		}

		public AccordionControlElement Element { get; }
	}

	public class AccordionKeyNavHelper
	{
		public AccordionControlElement SelectedElement { get; set; }
	}

	public class AccordionControlAppearances
	{
		public AccordionElementStateAppearances Item { get; } = new AccordionElementStateAppearances();

		public AccordionElementStateAppearances Group { get; } = new AccordionElementStateAppearances();
	}

	public class AccordionElementStateAppearances
	{
		public AppearanceObject Default { get; } = new AppearanceObject();

		public AppearanceObject Normal { get; } = new AppearanceObject();

		public AppearanceObject Hovered { get; } = new AppearanceObject();

		public AppearanceObject Pressed { get; } = new AppearanceObject();

		public AppearanceObject Disabled { get; } = new AppearanceObject();
	}
}
