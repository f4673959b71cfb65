// Stand-in for DevExpress.XtraBars.Navigation.AccordionControlElementCollection (DevExpress WinForms is not served):
// the root elements of an accordion; the control lays itself out again when the list changes.
using System.Collections.ObjectModel;

namespace DevExpress.XtraBars.Navigation
{
	public class AccordionControlElementCollection : Collection<AccordionControlElement>
	{
		private readonly AccordionControl owner;

		public AccordionControlElementCollection (AccordionControl owner)
		{
			this.owner = owner;
		}

		protected override void InsertItem (int index, AccordionControlElement item)
		{
			item.AccordionControl = owner;
			base.InsertItem(index, item);
			owner.OnElementsChanged();
		}

		protected override void RemoveItem (int index)
		{
			base.RemoveItem(index);
			owner.OnElementsChanged();
		}

		protected override void ClearItems ()
		{
			base.ClearItems();
			owner.OnElementsChanged();
		}
	}
}
