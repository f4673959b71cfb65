// Stand-in for DevExpress.Data.DataController, BaseGridController, CurrencyDataController and SelectionController
// (DevExpress WinForms is not served): the rows of a list source by row handle; a row handle is the row's list index
// (this stand-in neither sorts nor groups, so group row handles never occur), and selected handles are kept here.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Data.Helpers;

namespace DevExpress.Data
{
	public class DataController
	{
		public const int InvalidRow = int.MinValue;

		private IList listSource;
		private GroupRowInfoCollection groupInfo;

		public DataController()
		{
			Selection = new SelectionController(this);
		}

		public IList ListSource
		{
			get { return listSource; }
			set
			{
				listSource = value;
				Refresh();
			}
		}

		public int RowCount => listSource?.Count ?? 0;

		public int ListSourceRowCount => RowCount;

		public SelectionController Selection { get; }

		public GroupRowInfoCollection GroupInfo => groupInfo ?? (groupInfo = CreateGroupRowInfoCollection());

		protected bool IsRefreshInProgress { get; private set; }

		public bool IsValidControllerRowHandle(int rowHandle) => rowHandle >= 0 && rowHandle < RowCount;

		public bool IsGroupRowHandle(int rowHandle) => rowHandle < 0 && rowHandle > InvalidRow + 2;

		public object GetRow(int rowHandle) => IsValidControllerRowHandle(rowHandle) ? listSource[rowHandle] : null;

		/// <summary>The handle of the group row a row is in; InvalidRow without grouping.</summary>
		public int GetParentRowHandle(int rowHandle)
		{
			return GroupInfo.GetParentGroupHandle(rowHandle);
		}

		public int FindRowByRowValue(object value)
		{
			if (listSource == null || value == null)
				return InvalidRow;
			int index = listSource.IndexOf(value);
			return index < 0 ? InvalidRow : index;
		}

		/// <summary>Refreshes the rows: the row keeper saves the selection before and restores it after.</summary>
		public void Refresh()
		{
			OnRefresh(true);
		}

		protected virtual void OnRefresh(bool useRowsKeeper)
		{
			IsRefreshInProgress = true;
			try
			{
				IClassicRowKeeper keeper = useRowsKeeper ? CreateControllerRowsKeeperCore() : null;
				keeper?.Save();
				groupInfo = null;
				Selection.Clear();
				keeper?.Restore();
			}
			finally
			{
				IsRefreshInProgress = false;
			}
		}

		protected virtual IClassicRowKeeper CreateControllerRowsKeeperCore()
		{
			return RowKeeperFactory.CreateRowKeeper(this, new SelectionAndCurrentKeeper(this));
		}

		protected virtual GroupRowInfoCollection CreateGroupRowInfoCollection()
		{
			return new DataControllerGroupRowInfoCollection(this);
		}
	}

	public class BaseGridController : DataController
	{
		private VisibleIndexCollection visibleIndexes;

		/// <summary>All the rows of the list source: a data table's rows, also those its filter hides.</summary>
		public int ListSourceRowCount => ListSource is System.Data.DataView view ? view.Table.Select(null, null, view.RowStateFilter).Length : ListSource?.Count ?? 0;

		/// <summary>The focused row (a row handle is its list index here).</summary>
		public int CurrentControllerRow { get; set; }

		public int GetListSourceRowIndex(int rowHandle) => IsValidControllerRowHandle(rowHandle) ? rowHandle : InvalidRow;

		/// <summary>The rows in their shown order.</summary>
		public VisibleIndexCollection VisibleIndexes => visibleIndexes ?? (visibleIndexes = CreateVisibleIndexCollection());

		protected virtual VisibleIndexCollection CreateVisibleIndexCollection() => new DataControllerVisibleIndexCollection(this);
	}

	public class CurrencyDataController : BaseGridController
	{
	}

	/// <summary>The row handles in their shown order; GetMaxCount is how many it makes room for up front.</summary>
	public class VisibleIndexCollection
	{
		public VisibleIndexCollection(DataController dataController)
		{
			DataController = dataController;
		}

		protected DataController DataController { get; }

		public int Count => DataController.RowCount;

		public int this[int index] => index;

		protected virtual int GetMaxCount() => DataController.RowCount;
	}

	public class DataControllerVisibleIndexCollection : VisibleIndexCollection
	{
		public DataControllerVisibleIndexCollection(DataController dataController)
			: base(dataController)
		{
		}
	}

	public class SelectionController
	{
		private readonly DataController controller;
		private readonly SortedSet<int> selected = new SortedSet<int>();
		private int lockCount;

		public SelectionController(DataController controller)
		{
			this.controller = controller;
		}

		public bool IsSelectionLocked => lockCount > 0;

		public int Count => selected.Count;

		public void BeginSelection() => lockCount++;

		public void EndSelection()
		{
			if (lockCount > 0)
				lockCount--;
		}

		public bool GetSelected(int rowHandle) => selected.Contains(rowHandle);

		public bool SetSelected(int rowHandle, bool value) => value ? selected.Add(rowHandle) : selected.Remove(rowHandle);

		public int[] GetSelectedRows() => selected.ToArray();

		public void Clear() => selected.Clear();
	}
}
