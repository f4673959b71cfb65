namespace Devart.Windows.Forms.XtraGrid.Registrator {
  using Devart.Windows.Forms.XtraGrid.Views.BandedGrid;
  using Devart.Windows.Forms.XtraGrid.Views.BandedGrid.Drawing;
  using Devart.Windows.Forms.XtraGrid.Views.BandedGrid.ViewInfo;

  using DevExpress.XtraGrid;
  using DevExpress.XtraGrid.Registrator;
  using DevExpress.XtraGrid.Views.Base;
  using DevExpress.XtraGrid.Views.Base.ViewInfo;
  

  /// <summary>
  /// Connects the "DAdvBandedGridView" view name to the view, view info and painter types that are
  /// used together.
  /// </summary>
  public class DAdvBandedGridInfoRegistrator : AdvBandedGridInfoRegistrator {
    /// <summary>
    /// Gets a <b>view</b> name the registrator corresponds to.
    /// </summary>
    /// <value>
    /// Contains a view name.
    /// </value>
    /// <remarks>
    /// The end class's registrator must override the <b>ViewName</b> property and return a string - 
    /// a name of a <b>registrator's corresponding</b> view class.
    /// </remarks>
    public override string ViewName { get { return "DAdvBandedGridView"; } }

    /// <summary>
    /// Creates a <b>view</b> instance; must be overridden in a derived class.
    /// </summary>
    /// <param name="grid">Used to create a view instance.</param>
    /// <returns>Returns a <see cref="BaseView">BaseView</see> object.</returns>
    public override BaseView CreateView(GridControl grid) {
      // The view is attached to the grid at creation, so the Data and status properties can be set
      // right away.
      return new DAdvBandedGridView() { GridControl = grid };
    }

    public override BaseViewInfo CreateViewInfo(BaseView view) {
      return new DAdvBandedGridViewInfo((DAdvBandedGridView)view);
    }

    public override BaseViewPainter CreatePainter(BaseView view) {
      return new DBandedGridPainter((DAdvBandedGridView)view);
    }
  }
}
