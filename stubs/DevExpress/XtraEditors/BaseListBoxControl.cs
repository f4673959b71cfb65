// Stand-in for DevExpress.XtraEditors.BaseListBoxControl, ListBoxControl and ListBoxControlHandler (DevExpress WinForms
// is not served): a Windows Forms ListBox that asks for the HTML template of each item through CustomItemTemplate and,
// when it has templates, shows an item as its template's text (${Field} taking the item's field), and tracks the item
// under the mouse through its handler.
using System;
using System.Windows.Forms;
using DevExpress.Utils.Html;
using DevExpress.XtraEditors.ViewInfo;

namespace DevExpress.XtraEditors
{
	public class BaseListBoxControl : ListBox, System.ComponentModel.ISupportInitialize
	{
		private ListBoxControlHandler handler;

		public BaseListBoxControl ()
		{
			FormattingEnabled = true;
		}

		public HtmlTemplateCollection HtmlTemplates { get; } = new HtmlTemplateCollection();

		/// <summary>
		/// This is only stored, and template text is drawn without images, unlike DevExpress, where
		/// templates can show these images.
		/// </summary>
		public object HtmlImages { get; set; }

		/// <summary>Each item as high as its content (the list keeps one height here).</summary>
		public bool ItemAutoHeight { get; set; }

		/// <summary>
		/// Every style but NoBorder maps to FixedSingle and reads back as Default, so a value set
		/// here does not round-trip as it does in DevExpress.
		/// </summary>
		public new DevExpress.XtraEditors.Controls.BorderStyles BorderStyle
		{
			get { return base.BorderStyle == System.Windows.Forms.BorderStyle.None ? DevExpress.XtraEditors.Controls.BorderStyles.NoBorder : DevExpress.XtraEditors.Controls.BorderStyles.Default; }
			set { base.BorderStyle = value == DevExpress.XtraEditors.Controls.BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle; }
		}

		public event EventHandler<CustomItemTemplateEventArgs> CustomItemTemplate;

		protected ListBoxControlHandler Handler
		{
			get { return handler ?? (handler = CreateHandler()); }
		}

		public BaseListBoxViewInfo.ItemInfo LastHotItem
		{
			get { return Handler.HotItemInfo; }
		}

		protected virtual ListBoxControlHandler CreateHandler ()
		{
			return new ListBoxControlHandler(this);
		}

		/// <summary>The template the item is drawn with: the first one unless a CustomItemTemplate handler picks another.</summary>
		public HtmlTemplate GetItemTemplate (object item)
		{
			CustomItemTemplateEventArgs args = new CustomItemTemplateEventArgs(item, HtmlTemplates.Count > 0 ? HtmlTemplates[0] : null);
			CustomItemTemplate?.Invoke(this, args);
			return args.HtmlTemplate;
		}

		protected virtual void UpdateBindingManager ()
		{
		}

		protected override void OnFormat (ListControlConvertEventArgs e)
		{
			base.OnFormat(e);
			string template = HtmlTemplates.Count > 0 ? GetItemTemplate(e.ListItem)?.Template : null;
			if (!string.IsNullOrEmpty(template))
				e.Value = new HtmlPlainText(HtmlPlainText.Bind(template, e.ListItem)).Text;
		}

		protected override void OnDataSourceChanged (EventArgs e)
		{
			base.OnDataSourceChanged(e);
			UpdateBindingManager();
		}

		protected override void OnMouseMove (MouseEventArgs e)
		{
			base.OnMouseMove(e);
			Handler.OnMouseMove(e);
		}

		protected override void OnMouseLeave (EventArgs e)
		{
			base.OnMouseLeave(e);
			Handler.OnMouseLeave();
		}

		private ListBoxDrawItemEventHandler drawItem;

		/// <summary>Draws the items itself (with MeasureItem, each item as high as a handler says); an item no handler
		/// drew is drawn as its text.</summary>
		public new event ListBoxDrawItemEventHandler DrawItem
		{
			add
			{
				drawItem += value;
				DrawMode = DrawMode.OwnerDrawVariable;
			}
			remove { drawItem -= value; }
		}

		protected override void OnDrawItem (DrawItemEventArgs e)
		{
			if (drawItem == null)
			{
				base.OnDrawItem(e);
				return;
			}
			using (DevExpress.Utils.Drawing.GraphicsCache cache = new DevExpress.Utils.Drawing.GraphicsCache(e.Graphics))
			{
				bool selected = (e.State & DrawItemState.Selected) != 0;
				DevExpress.Utils.AppearanceObject appearance = new DevExpress.Utils.AppearanceObject { Font = Font, ForeColor = selected ? System.Drawing.SystemColors.HighlightText : ForeColor, BackColor = selected ? System.Drawing.SystemColors.Highlight : BackColor };
				object item = e.Index >= 0 && e.Index < Items.Count ? Items[e.Index] : null;
				ListBoxDrawItemEventArgs args = new ListBoxDrawItemEventArgs(cache, appearance, e.Bounds, item, e.Index, e.State);
				drawItem(this, args);
				if (!args.Handled)
				{
					appearance.DrawBackground(cache, e.Bounds);
					appearance.DrawString(cache, GetItemText(item), e.Bounds);
				}
			}
		}

		public void BeginInit ()
		{
		}

		public void EndInit ()
		{
		}
	}

	public class ListBoxControl : BaseListBoxControl
	{
	}

	public class CustomItemTemplateEventArgs : EventArgs
	{
		public CustomItemTemplateEventArgs (object value, HtmlTemplate template)
		{
			Value = value;
			HtmlTemplate = template;
		}

		public object Value { get; }

		public HtmlTemplate HtmlTemplate { get; set; }
	}

	public class ListBoxControlHandler
	{
		private BaseListBoxViewInfo.ItemInfo lastHotItem;

		public ListBoxControlHandler (BaseListBoxControl owner)
		{
			OwnerControl = owner;
		}

		public BaseListBoxControl OwnerControl { get; }

		internal BaseListBoxViewInfo.ItemInfo HotItemInfo
		{
			get { return LastHotItem; }
		}

		protected virtual BaseListBoxViewInfo.ItemInfo LastHotItem
		{
			get { return lastHotItem; }
			set { lastHotItem = value; }
		}

		public virtual void OnMouseMove (MouseEventArgs e)
		{
			int index = OwnerControl.IndexFromPoint(e.Location);
			if (LastHotItem != null && LastHotItem.Index == index)
				return;
			LastHotItem = index < 0 || index >= OwnerControl.Items.Count ? null : new BaseListBoxViewInfo.ItemInfo(index, OwnerControl.Items[index], OwnerControl.GetItemRectangle(index));
		}

		public virtual void OnMouseLeave ()
		{
		}
	}
}

namespace DevExpress.XtraEditors.ViewInfo
{
	public class BaseListBoxViewInfo
	{
		public class ItemInfo
		{
			public ItemInfo (int index, object item, System.Drawing.Rectangle bounds)
			{
				Index = index;
				Item = item;
				Bounds = bounds;
			}

			public int Index { get; }

			public object Item { get; }

			public System.Drawing.Rectangle Bounds { get; }

			public override bool Equals (object obj)
			{
				return obj is ItemInfo other && other.Index == Index && Equals(other.Item, Item);
			}

			public override int GetHashCode ()
			{
				return Index;
			}
		}
	}
}
