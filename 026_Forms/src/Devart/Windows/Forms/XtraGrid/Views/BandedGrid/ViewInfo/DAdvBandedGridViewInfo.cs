namespace Devart.Windows.Forms.XtraGrid.Views.BandedGrid.ViewInfo {
  using System.Drawing;

  using DevExpress.XtraGrid.Views.Base;
  using DevExpress.XtraGrid.Views.BandedGrid;
  using DevExpress.XtraGrid.Views.BandedGrid.ViewInfo;


  public class DAdvBandedGridViewInfo : AdvBandedGridViewInfo  {
    /// <summary>
    /// Initializes a new instance of the <see cref="DAdvBandedGridViewInfo"/> class.
    /// </summary>
    /// <param name="gridView">The <see cref="DAdvBandedGridView"/> to display view information for.</param>
    public DAdvBandedGridViewInfo(DAdvBandedGridView gridView)
      : base(gridView) { }

    /// <summary>
    /// Re-exposes the protected find panel bounds to the painter in this assembly.
    /// </summary>
    protected internal new Rectangle FindPanelBounds {
      get {
        return base.FindPanelBounds;
      }
    }
  }
}
