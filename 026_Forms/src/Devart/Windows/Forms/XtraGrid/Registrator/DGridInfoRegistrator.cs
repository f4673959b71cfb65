namespace Devart.Windows.Forms.XtraGrid.Registrator {
  using Devart.Windows.Forms.XtraGrid.Views.Grid;
  using Devart.Windows.Forms.XtraGrid.Views.Grid.Drawing;
  using Devart.Windows.Forms.XtraGrid.Views.Grid.ViewInfo;

  using DevExpress.XtraGrid;
  using DevExpress.XtraGrid.Registrator;
  using DevExpress.XtraGrid.Views.Base;
  using DevExpress.XtraGrid.Views.Base.ViewInfo;


  /// <summary>
  /// Connects the "DGridView" view name to DGridView and its own view info and painter types.
  /// </summary>
  public class DGridInfoRegistrator : GridInfoRegistrator {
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
    public override string ViewName { get { return "DGridView"; } }

    /// <summary>
    /// Creates a <b>view</b> instance; must be overridden in a derived class.
    /// </summary>
    /// <param name="grid">Used to create a view instance.</param>
    /// <returns>Returns a <see cref="BaseView">BaseView</see> object.</returns>
    public override BaseView CreateView(GridControl grid) {
      return new DGridView() { GridControl = grid };
    }

    public override BaseViewInfo CreateViewInfo(BaseView view) {
      return new DGridViewInfo((DGridView)view);
    }

    public override BaseViewPainter CreatePainter(BaseView view) {
      return new DGridPainter((DGridView)view);
    }
  }
}
