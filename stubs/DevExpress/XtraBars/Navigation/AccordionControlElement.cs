// Stand-in for DevExpress.XtraBars.Navigation.AccordionControlElement, ElementStyle, AccordionContextButton and their
// appearances (DevExpress WinForms is not served).
using System;
using System.Collections.ObjectModel;
using DevExpress.Utils;

namespace DevExpress.XtraBars.Navigation
{
	public enum ElementStyle
	{
		Group,
		Item
	}

	public enum ContextItemVisibility
	{
		Auto,
		Visible,
		Hidden
	}

	public class AccordionElementAppearances
	{
		public AppearanceObject Normal { get; } = new AppearanceObject();

		public AppearanceObject Hovered { get; } = new AppearanceObject();

		public AppearanceObject Pressed { get; } = new AppearanceObject();
	}

	public class AccordionControlElement
	{
		private AccordionControl control;

		public AccordionControlElement()
		{
			Elements = new AccordionControlElementCollection(this);
		}

		public AccordionControlElementCollection Elements { get; }

		public Collection<AccordionContextButton> ContextButtons { get; } = new Collection<AccordionContextButton>();

		public AccordionElementAppearances Appearance { get; } = new AccordionElementAppearances();

		public string Text { get; set; }

		public string Name { get; set; }

		public object Tag { get; set; }

		public bool HeaderVisible { get; set; } = true;

		public ElementStyle Style { get; set; }

		public int ImageIndex { get; set; } = -1;

		public AccordionControlElement ParentElement { get; internal set; }

		public AccordionControl Control
		{
			get { return control; }
			internal set
			{
				control = value;
				foreach (AccordionControlElement child in Elements)
					child.Control = value;
			}
		}
	}

	public delegate void ContextItemClickEventHandler(object sender, ContextItemClickEventArgs e);

	public class ContextItemClickEventArgs : EventArgs
	{
		public ContextItemClickEventArgs(AccordionContextButton item, object dataItem)
		{
			Item = item;
			DataItem = dataItem;
		}

		public AccordionContextButton Item { get; }

		public object DataItem { get; }
	}

	public class AccordionContextButton
	{
		public object Tag { get; set; }

		public ContextItemVisibility Visibility { get; set; }

		public ImageOptions ImageOptions { get; } = new ImageOptions();

		public event ContextItemClickEventHandler Click;

		public void PerformClick(AccordionControlElement element)
		{
			Click?.Invoke(this, new ContextItemClickEventArgs(this, element));
		}
	}
}
