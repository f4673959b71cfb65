// Stand-in for DevExpress.XtraGrid.Views.Base.BaseView and DataControllerType (DevExpress WinForms is not served): the
// view of a GridControl's rows; its data controller holds the rows, its view info and painter come from the
// registrator of its ViewName, and its layout (the columns' order, width and visibility) saves to XML.
using System;
using System.ComponentModel;
using System.IO;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraGrid.Registrator;
using DevExpress.XtraGrid.Views.Base.ViewInfo;

namespace DevExpress.XtraGrid
{
	public enum DataControllerType
	{
		Regular,
		RegularNoCurrencyManager,
		AsyncServerMode,
		ServerMode
	}
}

namespace DevExpress.XtraGrid.Views.Base
{
	public abstract class BaseView : Component, ISupportInitialize
	{
		private GridControl gridControl;
		private BaseGridController dataController;
		private OptionsLayoutBase optionsLayout;
		private BaseViewInfo viewInfo;

		/// <summary>Makes the view's columns from its rows (a view without columns makes none).</summary>
		public virtual void PopulateColumns()
		{
		}
		private BaseViewPainter painter;
		protected DataControllerType requireDataControllerType = DataControllerType.Regular;
		private object useClonedDataController;

		public string Name { get; set; }

		public object Tag { get; set; }

		public GridControl GridControl
		{
			get { return gridControl; }
			set
			{
				if (gridControl == value)
					return;
				GridControl prev = gridControl;
				gridControl = value;
				viewInfo = null;
				painter = null;
				OnGridControlChanged(prev);
			}
		}

		protected virtual void OnGridControlChanged(GridControl prevControl)
		{
		}

		protected internal virtual string ViewName => "BaseView";

		public BaseGridController DataController => dataController ?? (dataController = CreateDataController());

		protected virtual BaseGridController CreateDataController() => new CurrencyDataController();

		public virtual int RowCount => DataController.RowCount;

		public OptionsLayoutBase OptionsLayout => optionsLayout ?? (optionsLayout = CreateOptionsLayout());

		protected virtual OptionsLayoutBase CreateOptionsLayout() => new OptionsLayoutGrid();

		public BaseViewInfo ViewInfo => GetViewInfo();

		public BaseViewInfo GetViewInfo()
		{
			if (viewInfo == null)
				viewInfo = FindRegistrator()?.CreateViewInfo(this) ?? CreateDefaultViewInfo();
			return viewInfo;
		}

		internal BaseViewPainter GetPainter()
		{
			if (painter == null)
				painter = FindRegistrator()?.CreatePainter(this) ?? new BaseViewPainter(this);
			return painter;
		}

		private BaseInfoRegistrator FindRegistrator() => gridControl?.AvailableViews[ViewName];

		protected virtual BaseViewInfo CreateDefaultViewInfo() => new BaseViewInfo(this);

		public virtual void BeginInit()
		{
		}

		public virtual void EndInit()
		{
		}

		public void RefreshData()
		{
			gridControl?.BindRows();
		}

		/// <summary>Shows the view again after its layout (columns, appearances) changed.</summary>
		public void LayoutChanged()
		{
			gridControl?.BindRows();
		}

		internal void VisualClientNotifyDataRefreshInternal() => VisualClientNotifyDataRefresh();

		protected virtual void VisualClientNotifyDataRefresh()
		{
		}

		public virtual void SaveLayoutToStream(Stream stream)
		{
			SaveLayout(stream);
		}

		public virtual void RestoreLayoutFromStream(Stream stream)
		{
			RestoreLayout(stream);
		}

		public virtual void SaveLayoutToXml(string path)
		{
			using (FileStream stream = File.Create(path))
				SaveLayout(stream);
		}

		public virtual void RestoreLayoutFromXml(string path)
		{
			using (FileStream stream = File.OpenRead(path))
				RestoreLayout(stream);
		}

		protected virtual void SaveLayout(Stream stream)
		{
		}

		protected virtual void RestoreLayout(Stream stream)
		{
		}

		/// <summary>Called when the look of the view (skin, palette) changed; derived views restyle themselves.</summary>
		protected virtual void OnLookAndFeelChanged()
		{
		}

		public DevExpress.XtraEditors.Controls.BorderStyles BorderStyle { get; set; }

		/// <summary>Gives the grid that shows the view the focus.</summary>
		public void Focus()
		{
			GridControl?.Focus();
		}

		/// <summary>Draws the row again with the values it holds now.</summary>
		public void RefreshRow(int rowHandle)
		{
			GridControl?.Invalidate();
		}

		/// <summary>Draws a cell of the row again with the value it holds now.</summary>
		public void InvalidateRowCell(int rowHandle, DevExpress.XtraGrid.Columns.GridColumn column)
		{
			GridControl?.Invalidate();
		}
	}
}
