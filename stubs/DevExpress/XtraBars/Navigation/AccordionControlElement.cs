// Stand-in for DevExpress.XtraBars.Navigation.AccordionControlElement, AccordionControlSeparator and the element
// appearances (DevExpress WinForms is not served): an element of an accordion (a group or an item), its text, image,
// content, context buttons and children.
using System.Collections.ObjectModel;
using DevExpress.Utils;

namespace DevExpress.XtraBars.Navigation
{
	public class AccordionElementAppearances
	{
		public AppearanceObject Normal { get; } = new AppearanceObject();

		public AppearanceObject Hovered { get; } = new AppearanceObject();

		public AppearanceObject Pressed { get; } = new AppearanceObject();
	}

	public class AccordionControlElement
	{
		private AccordionControl control;

		public AccordionControlElement ()
			: this(ElementStyle.Group)
		{
		}

		public AccordionControlElement (ElementStyle style)
		{
			Style = style;
			Elements = new AccordionControlElementCollection(this);
		}

		public string Name { get; set; }

		public string Text { get; set; }

		/// <summary>
		/// This is only stored, and the stub shows no hint, while DevExpress shows it as the
		/// element's tooltip.
		/// </summary>
		public string Hint { get; set; }

		public ElementStyle Style { get; set; }

		public bool Expanded { get; set; }

		public bool Visible { get; set; } = true;

		public bool Enabled { get; set; } = true;

		public bool HeaderVisible { get; set; } = true;

		public object Tag { get; set; }

		public int ImageIndex { get; set; } = -1;

		public AccordionContentContainer ContentContainer { get; set; }

		public ImageOptions ImageOptions { get; } = new ImageOptions();

		public AccordionElementAppearances Appearance { get; } = new AccordionElementAppearances();

		public Collection<AccordionContextButton> ContextButtons { get; } = new Collection<AccordionContextButton>();

		public AccordionControlElementCollection Elements { get; }

		public AccordionControlElement ParentElement { get; internal set; }

		public AccordionControl AccordionControl
		{
			get { return control; }
			internal set
			{
				control = value;
				foreach (AccordionControlElement child in Elements)
					child.AccordionControl = value;
			}
		}
	}

	/// <summary>
	/// This is shown here as an ordinary row with its text, not as the divider DevExpress draws.
	/// </summary>
	public class AccordionControlSeparator : AccordionControlElement
	{
	}
}
