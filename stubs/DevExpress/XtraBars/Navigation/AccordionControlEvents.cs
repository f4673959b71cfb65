// Stand-in for the event arguments of DevExpress.XtraBars.Navigation.AccordionControl (DevExpress WinForms is not
// served).
using System;
using System.Drawing;
using DevExpress.Utils.Drawing;
using DevExpress.Utils.Html;

namespace DevExpress.XtraBars.Navigation
{
	public class QueryAccordionHtmlElementDataEventArgs : EventArgs
	{
		public QueryAccordionHtmlElementDataEventArgs (AccordionControlElement element, string fieldName)
		{
			Element = element;
			FieldName = fieldName;
		}

		public AccordionControlElement Element { get; }

		public string FieldName { get; }

		public object Value { get; set; }
	}

	public class AccordionHtmlElementEventArgs : EventArgs
	{
		public AccordionHtmlElementEventArgs (AccordionControlElement item, DxHtmlElement element)
		{
			Item = item;
			Element = element;
		}

		public AccordionControlElement Item { get; }

		public DxHtmlElement Element { get; }

		public bool Handled { get; set; }
	}

	public class ElementClickEventArgs : EventArgs
	{
		public ElementClickEventArgs (AccordionControlElement element)
		{
			Element = element;
		}

		public AccordionControlElement Element { get; }

		public bool Handled { get; set; }
	}

	public class SelectedElementChangedEventArgs : EventArgs
	{
		public SelectedElementChangedEventArgs (AccordionControlElement element)
		{
			Element = element;
		}

		public AccordionControlElement Element { get; }
	}

	public class AccordionControlPaintEventArgs : EventArgs
	{
		public AccordionControlPaintEventArgs (GraphicsCache cache)
		{
			Cache = cache;
		}

		public GraphicsCache Cache { get; }
	}

	public class CustomDrawElementEventArgs : EventArgs
	{
		private readonly Action drawHeaderBackground;

		public CustomDrawElementEventArgs (AccordionControlElement element, Action drawHeaderBackground)
		{
			Element = element;
			this.drawHeaderBackground = drawHeaderBackground;
		}

		public AccordionControlElement Element { get; }

		public bool Handled { get; set; }

		public void DrawHeaderBackground ()
		{
			drawHeaderBackground?.Invoke();
		}
	}
}
