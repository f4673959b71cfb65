// Stand-in for DevExpress.XtraEditors.HtmlContentControl (DevExpress WinForms is not served): a scrollable panel
// that holds its HTML template, images and data context; child controls show as in a panel, the HTML is not drawn.
// An element asked for by id is kept under the root (made on first request); PerformElementClick raises
// ElementMouseClick for it; CustomFieldValue is asked for a field's value; the content is as high as its child controls,
// and the control is made at least that high when a child is added (the HTML that would give its height is not drawn).
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Html;

namespace DevExpress.XtraEditors
{
	public class HtmlContentControl : XtraScrollableControl
	{
		public HtmlTemplate HtmlTemplate { get; } = new HtmlTemplate();

		public object HtmlImages { get; set; }

		public object DataContext { get; set; }

		public ToolTipController ToolTipController { get; set; }

		/// <summary>The root of the template: the elements asked for by id.</summary>
		public DxHtmlRootElement Root { get; } = new DxHtmlRootElement();

		public event EventHandler<HtmlElementMouseEventArgs> ElementMouseClick;

		public event EventHandler<CustomFieldValueEventArgs> CustomFieldValue;

		public DxHtmlElement FindElementById (string id)
		{
			DxHtmlElement element = Root.FindElementById(id);
			if (element == null)
			{
				element = new DxHtmlElement("div") { Id = id };
				Root.AppendChild(element);
			}
			return element;
		}

		/// <summary>A click on the element of that id (ignored while it is disabled).</summary>
		public void PerformElementClick (string id)
		{
			DxHtmlElement element = FindElementById(id);
			if (!element.Disabled)
				ElementMouseClick?.Invoke(this, new HtmlElementMouseEventArgs(element));
		}

		public object GetFieldValue (string propertyName)
		{
			CustomFieldValueEventArgs args = new CustomFieldValueEventArgs(propertyName);
			CustomFieldValue?.Invoke(this, args);
			return args.Value;
		}

		protected override void OnControlAdded (ControlEventArgs e)
		{
			base.OnControlAdded(e);
			Height = Math.Max(Height, GetContentSize().Height);
		}

		public Size GetContentSize ()
		{
			int height = Controls.Cast<Control>().Where(c => c.Visible).Select(c => c.Bottom + c.Margin.Bottom).DefaultIfEmpty(0).Max();
			return new Size(ClientSize.Width, height + Padding.Vertical);
		}
	}

	public class HtmlElementMouseEventArgs : EventArgs
	{
		public HtmlElementMouseEventArgs (DxHtmlElement element)
		{
			Element = element;
		}

		public DxHtmlElement Element { get; }

		public string ElementId
		{
			get { return Element?.Id; }
		}
	}

	public class CustomFieldValueEventArgs : EventArgs
	{
		public CustomFieldValueEventArgs (string propertyName)
		{
			PropertyName = propertyName;
		}

		public string PropertyName { get; }

		public object Value { get; set; }
	}
}
