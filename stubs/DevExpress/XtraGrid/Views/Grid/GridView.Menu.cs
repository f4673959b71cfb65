// Stand-in for the context menus and the column chooser of DevExpress.XtraGrid.Views.Grid.GridView (DevExpress WinForms
// is not served): a view builds the menu of a column header or a row, subclasses change it in DoShowGridMenu, and a
// click on its items raises GridMenuItemClick.
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils.Menu;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Menu;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid.Views.Grid
{
	public partial class GridView
	{
		public event GridMenuItemClickEventHandler GridMenuItemClick;

		/// <summary>Raised with the menu about to be shown; a handler may change it or refuse it (Allow).</summary>
		public event GridMenuEventHandler ShowGridMenu;

		/// <summary>Builds the menu for the point of the grid control and shows it, unless ShowGridMenu's handlers or
		/// DoShowGridMenu refuse.</summary>
		public void ShowMenu(GridMenuType menuType, Point point)
		{
			GridHitInfo hitInfo = CalcHitInfo(point);
			GridViewMenu menu = new GridViewColumnMenu(this);
			menu.Init(hitInfo?.Column);
			GridMenuEventArgs e = new GridMenuEventArgs(menuType, menu, point, hitInfo);
			ShowGridMenu?.Invoke(this, e);
			if (!DoShowGridMenu(e) || e.Menu == null || GridControl == null)
				return;
			foreach (DXMenuItem item in e.Menu.Items)
				item.Click += (sender, args) => GridMenuItemClick?.Invoke(this, new GridMenuItemClickEventArgs((DXMenuItem)sender));
			e.Menu.Show(GridControl, point);
		}

		protected virtual bool DoShowGridMenu(GridMenuEventArgs e) => e.Allow;

		public void ColumnsCustomization() => ColumnsCustomization(Point.Empty);

		/// <summary>The column chooser: a list of the columns whose checks show or hide them.</summary>
		public virtual void ColumnsCustomization(Point showPoint)
		{
			ShowCustomizationForm?.Invoke(this, System.EventArgs.Empty);
			using (Form form = new Form { Text = "Customization", FormBorderStyle = FormBorderStyle.SizableToolWindow, StartPosition = FormStartPosition.CenterParent, Size = new Size(220, 300) })
			{
				CheckedListBox list = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };
				foreach (GridColumn column in Columns)
					list.Items.Add(column, column.Visible);
				list.ItemCheck += (sender, e) => ((GridColumn)list.Items[e.Index]).Visible = e.NewValue == CheckState.Checked;
				form.Controls.Add(list);
				form.ShowDialog(GridControl?.FindForm());
			}
		}
	}
}
