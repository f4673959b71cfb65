// Stand-in for DevExpress.XtraBars.Navigation.AccordionControlElement and AccordionControlSeparator (DevExpress WinForms
// is not served): an element of an accordion (a group or an item), its text, image, content and children.
using System.Collections.ObjectModel;
using DevExpress.Utils;

namespace DevExpress.XtraBars.Navigation
{
	public class AccordionControlElement
	{
		public AccordionControlElement ()
			: this(ElementStyle.Group)
		{
		}

		public AccordionControlElement (ElementStyle style)
		{
			Style = style;
		}

		public string Name { get; set; }

		public string Text { get; set; }

		public string Hint { get; set; }

		public ElementStyle Style { get; set; }

		public bool Expanded { get; set; }

		public bool Visible { get; set; } = true;

		public object Tag { get; set; }

		public AccordionContentContainer ContentContainer { get; set; }

		public ImageOptions ImageOptions { get; } = new ImageOptions();

		public Collection<AccordionControlElement> Elements { get; } = new Collection<AccordionControlElement>();

		public AccordionControl AccordionControl { get; internal set; }
	}

	public class AccordionControlSeparator : AccordionControlElement
	{
	}
}
