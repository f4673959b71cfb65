using DevExpress.Utils;
using DevExpress.XtraBars;
using Devart.Windows.Forms.XtraGrid;

namespace Devart.Shell.Controls
{
	/// <summary>
	/// The grid of the shell's result panes: its own context menu and tooltips; paging and editing settings are kept for
	/// the callers.
	/// </summary>
	public partial class CustomGridControl : DGridControl, ITextSearchProvider
	{
		public int CurrentPageOffset { get; set; }

		public bool EditImmediatelly { get; set; }

		/// <summary>The grid's context menu; null for none.</summary>
		public PopupMenu PopupMenu { get; set; }

		public bool UseDisabledStatePainter { get; set; } = true;

		public bool UseEmbeddedNavigator { get; set; }

		public ToolTipController GetToolTipController()
		{
			return ToolTipController;
		}

		/// <summary>
		/// Whether a right click shows the context menu (after BeforeShowPopupMenu): the grid is enabled and not editing a cell.
		/// </summary>
		public bool CanShowMenu
		{
			get { return Enabled && !IsCurrentCellInEditMode; }
		}

		/// <summary>
		/// Text search goes through the rows of the grid's view.
		/// </summary>
		public int ItemCount
		{
			get { return MainView?.RowCount ?? 0; }
		}

		public ITextSearchProvider NextTarget
		{
			get { return null; }
		}

		public ITextSearchProvider SearchTarget
		{
			get { return this; }
		}

		/// <summary>
		/// Raised before the context menu shows, with the point it shows at, so its items can be enabled for the rows.
		/// </summary>
		public event BeforeShowPopupMenuEventHandler BeforeShowPopupMenu;

		/// <summary>
		/// A key the grid handles (navigation, Escape, Tab) was pressed; a handler may mark it handled.
		/// </summary>
		public event System.Windows.Forms.KeyEventHandler ProcessGridKey;

		protected override void OnKeyDown(System.Windows.Forms.KeyEventArgs e)
		{
			ProcessGridKey?.Invoke(this, e);
			if (!e.Handled)
				base.OnKeyDown(e);
		}

		protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button == System.Windows.Forms.MouseButtons.Right && PopupMenu != null && CanShowMenu)
			{
				BeforeShowPopupMenu?.Invoke(this, e.Location);
				PopupMenu.ShowPopup(PointToScreen(e.Location));
			}
			base.OnMouseUp(e);
		}
	}
}
