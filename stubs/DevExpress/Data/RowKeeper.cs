// Stand-in for DevExpress.Data.Helpers row keepers (DevExpress WinForms is not served): IClassicRowKeeper,
// RowKeeperFactory, ExpandedGroupKeeper, SelectionAndCurrentKeeper. A keeper saves state by row object before a
// refresh and restores it by finding the same objects after.
using System.Collections.Generic;

namespace DevExpress.Data.Helpers
{
	public interface IClassicRowKeeper
	{
		void Save();
		void Restore();
	}

	public static class RowKeeperFactory
	{
		public static IClassicRowKeeper CreateRowKeeper<T>(T controller, params IClassicRowKeeper[] keepers) where T : DataController
		{
			return new CompositeRowKeeper(keepers);
		}

		private class CompositeRowKeeper : IClassicRowKeeper
		{
			private readonly IClassicRowKeeper[] keepers;

			public CompositeRowKeeper(IClassicRowKeeper[] keepers)
			{
				this.keepers = keepers;
			}

			public void Save()
			{
				foreach (IClassicRowKeeper keeper in keepers)
					keeper.Save();
			}

			public void Restore()
			{
				foreach (IClassicRowKeeper keeper in keepers)
					keeper.Restore();
			}
		}
	}

	/// <summary>Keeps which groups are expanded; this stand-in does not group, so there is nothing to keep.</summary>
	public class ExpandedGroupKeeper : IClassicRowKeeper
	{
		public ExpandedGroupKeeper(DataController controller)
		{
			Controller = controller;
		}

		protected DataController Controller { get; }

		public virtual void Save()
		{
		}

		public virtual void Restore()
		{
		}
	}

	/// <summary>Keeps the selected rows by their row objects.</summary>
	public class SelectionAndCurrentKeeper : IClassicRowKeeper
	{
		private readonly List<object> selectedRows = new List<object>();

		public SelectionAndCurrentKeeper(DataController controller)
		{
			Controller = controller;
		}

		protected DataController Controller { get; }

		public virtual void Save()
		{
			selectedRows.Clear();
			foreach (int rowHandle in Controller.Selection.GetSelectedRows())
				selectedRows.Add(Controller.GetRow(rowHandle));
		}

		public virtual void Restore()
		{
			foreach (object row in selectedRows)
			{
				int rowHandle = Controller.FindRowByRowValue(row);
				if (rowHandle != DataController.InvalidRow)
					Controller.Selection.SetSelected(rowHandle, true);
			}
		}
	}
}
