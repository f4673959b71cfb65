// Stand-in for DevExpress.XtraGrid.Accessibility (DevExpress WinForms is not served): IAccessibleGrid,
// IAccessibleGridRow, ColumnAccessibleRow, ColumnViewAccessibleObject, BaseGridHeaderPanelAccessibleObject,
// BaseGridDataPanelAccessibleObject, ColumnViewRowAccessibleObject: the accessible tree of a view, its header panel,
// its data panel and its rows.
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Accessibility;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid.Accessibility
{
	public interface IAccessibleGrid
	{
		int RowCount { get; }
		IAccessibleGridRow GetRow(int index);
	}

	public interface IAccessibleGridRow
	{
		string Name { get; }
	}

	public class ColumnAccessibleRow : BaseAccessible, IAccessibleGridRow
	{
		public ColumnAccessibleRow(ColumnView view, int rowHandle)
		{
			View = view;
			RowHandle = rowHandle;
		}

		public ColumnView View { get; }

		public int RowHandle { get; }

		public virtual int CellCount => View.Columns.Count;

		/// <summary>
		/// The row's bounds are always an empty rectangle in this stub, unlike DevExpress, which
		/// gives the row's place on screen.
		/// </summary>
		public virtual Rectangle Bounds => Rectangle.Empty;

		public override string Name => GetAccessibleRowName();

		public AccessibleRole Role => RoleCore;

		protected virtual AccessibleRole RoleCore => AccessibleRole.Row;

		public AccessibleStates State => GetAccessibleState();

		protected virtual AccessibleStates GetAccessibleState() => View.GetSelectedRows().Contains(RowHandle) ? AccessibleStates.Selected : AccessibleStates.None;

		protected virtual string GetAccessibleRowName() => View.GetRow(RowHandle)?.ToString();

		public virtual string GetDefaultAction() => null;

		public virtual void DoDefaultAction()
		{
			View.FocusedRowHandle = RowHandle;
		}
	}

	internal static class ArrayExtensions
	{
		public static bool Contains(this int[] values, int value) => System.Array.IndexOf(values, value) >= 0;
	}

	public class BaseGridHeaderPanelAccessibleObject : BaseAccessible
	{
	}

	public class BaseGridDataPanelAccessibleObject : BaseAccessible
	{
		public BaseGridDataPanelAccessibleObject(IAccessibleGrid grid)
		{
			Grid = grid;
		}

		protected IAccessibleGrid Grid { get; }

		/// <summary>
		/// This is always empty here as well, where DevExpress gives the data panel's area.
		/// </summary>
		public virtual Rectangle ClientBounds => Rectangle.Empty;

		public virtual BaseAccessible CreateChild(int index) => null;

		protected override void OnChildrenCountChanged()
		{
			for (int i = 0; i < Grid.RowCount; i++)
			{
				BaseAccessible child = CreateChild(i);
				if (child != null)
					AddChild(child);
			}
		}
	}

	public class ColumnViewRowAccessibleObject : BaseAccessible
	{
		public ColumnViewRowAccessibleObject(ColumnAccessibleRow row)
		{
			Row = row;
		}

		public ColumnAccessibleRow Row { get; }

		public override string Name => Row.Name;
	}

	public class ColumnViewAccessibleObject : BaseAccessible
	{
		public ColumnViewAccessibleObject(ColumnView view)
		{
			View = view;
		}

		protected ColumnView View { get; }

		protected virtual IAccessibleGrid Grid => View as IAccessibleGrid;

		public override string Name => View.Name;

		protected virtual BaseGridHeaderPanelAccessibleObject CreateHeader() => new BaseGridHeaderPanelAccessibleObject();

		protected virtual BaseGridDataPanelAccessibleObject CreateRows() => new BaseGridDataPanelAccessibleObject(Grid);

		protected override void OnChildrenCountChanged()
		{
			BaseGridHeaderPanelAccessibleObject header = CreateHeader();
			if (header != null)
				AddChild(header);
			BaseGridDataPanelAccessibleObject rows = CreateRows();
			if (rows != null)
				AddChild(rows);
		}
	}
}
