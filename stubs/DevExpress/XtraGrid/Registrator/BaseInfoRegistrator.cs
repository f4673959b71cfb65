// Stand-in for DevExpress.XtraGrid.Registrator (DevExpress WinForms is not served): BaseInfoRegistrator, InfoCollection,
// GridInfoRegistrator, AdvBandedGridInfoRegistrator, WinExplorerViewInfoRegistrator: which view, view info and
// painter make up a view kind, by its name.
using System.Collections.Generic;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Base.ViewInfo;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraGrid.Views.BandedGrid.Drawing;
using DevExpress.XtraGrid.Views.BandedGrid.ViewInfo;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.Drawing;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Views.WinExplorer;
using DevExpress.XtraGrid.Views.WinExplorer.ViewInfo;

namespace DevExpress.XtraGrid.Registrator
{
	public abstract class BaseInfoRegistrator
	{
		public abstract string ViewName { get; }

		public abstract BaseView CreateView(GridControl grid);

		public abstract BaseViewInfo CreateViewInfo(BaseView view);

		public virtual BaseViewPainter CreatePainter(BaseView view) => new BaseViewPainter(view);
	}

	public class InfoCollection
	{
		private readonly Dictionary<string, BaseInfoRegistrator> registrators = new Dictionary<string, BaseInfoRegistrator>();

		/// <summary>A later registrator of the same view name takes the place of the earlier one.</summary>
		public void Add(BaseInfoRegistrator registrator) => registrators[registrator.ViewName] = registrator;

		public BaseInfoRegistrator this[string viewName] => viewName != null && registrators.TryGetValue(viewName, out var registrator) ? registrator : null;

		public int Count => registrators.Count;
	}

	public class GridInfoRegistrator : BaseInfoRegistrator
	{
		public override string ViewName => "GridView";

		public override BaseView CreateView(GridControl grid) => new GridView { GridControl = grid };

		public override BaseViewInfo CreateViewInfo(BaseView view) => new GridViewInfo((GridView)view);

		public override BaseViewPainter CreatePainter(BaseView view) => new GridPainter((GridView)view);
	}

	public class AdvBandedGridInfoRegistrator : GridInfoRegistrator
	{
		public override string ViewName => "AdvBandedGridView";

		public override BaseView CreateView(GridControl grid) => new AdvBandedGridView { GridControl = grid };

		public override BaseViewInfo CreateViewInfo(BaseView view) => new AdvBandedGridViewInfo((AdvBandedGridView)view);

		/// <summary>
		/// DevExpress gives an advanced banded view its own painter type; this stub gives it the
		/// plain banded one.
		/// </summary>
		public override BaseViewPainter CreatePainter(BaseView view) => new BandedGridPainter((BandedGridView)view);
	}

	/// <summary>
	/// With no CreatePainter override, this kind gets the base painter, which draws nothing, unlike
	/// DevExpress, which paints a WinExplorer view with its own painter.
	/// </summary>
	public class WinExplorerViewInfoRegistrator : BaseInfoRegistrator
	{
		public override string ViewName => "WinExplorerView";

		public override BaseView CreateView(GridControl grid) => new WinExplorerView { GridControl = grid };

		public override BaseViewInfo CreateViewInfo(BaseView view) => new WinExplorerViewInfo((WinExplorerView)view);
	}
}
