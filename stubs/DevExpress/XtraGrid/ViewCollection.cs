// Stand-in for the DevExpress grid's collection of views (DevExpress WinForms is not served): a view added to a grid's
// views belongs to that grid again (its GridControl is the grid), as after a view was taken out and put back.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid
{
	public class ViewCollection : Collection<BaseView>
	{
		private readonly GridControl owner;

		public ViewCollection(GridControl owner)
		{
			this.owner = owner;
		}

		public void AddRange(IEnumerable<BaseView> views)
		{
			foreach (BaseView view in views)
				Add(view);
		}

		protected override void InsertItem(int index, BaseView item)
		{
			base.InsertItem(index, item);
			item.GridControl = owner;
		}
	}
}
