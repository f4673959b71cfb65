// Stand-in for DevExpress.XtraBars.Navigation.AccordionControlElementCollection (DevExpress WinForms is not served):
// the elements of an accordion or of a group; the control lays itself out again when a list changes.
using System.Collections.ObjectModel;

namespace DevExpress.XtraBars.Navigation
{
	public class AccordionControlElementCollection : Collection<AccordionControlElement>
	{
		private readonly AccordionControl owner;
		private readonly AccordionControlElement parent;

		public AccordionControlElementCollection (AccordionControl owner)
		{
			this.owner = owner;
		}

		internal AccordionControlElementCollection (AccordionControlElement parent)
		{
			this.parent = parent;
		}

		private AccordionControl Owner
		{
			get { return owner ?? parent?.AccordionControl; }
		}

		protected override void InsertItem (int index, AccordionControlElement item)
		{
			item.AccordionControl = Owner;
			item.ParentElement = parent;
			base.InsertItem(index, item);
			Owner?.OnElementsChanged();
		}

		protected override void RemoveItem (int index)
		{
			base.RemoveItem(index);
			Owner?.OnElementsChanged();
		}

		protected override void ClearItems ()
		{
			base.ClearItems();
			Owner?.OnElementsChanged();
		}
	}
}
