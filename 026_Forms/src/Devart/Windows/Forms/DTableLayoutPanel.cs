using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Devart.Windows.Forms
{
  /// <summary>
  /// The layout table of the product's screens: fills its parent unless a caller docks it otherwise (callers that
  /// place it themselves set Dock None); its cells size to their controls.
  /// </summary>
  public class DTableLayoutPanel : TableLayoutPanel
  {
    public DTableLayoutPanel()
    {
      Dock = DockStyle.Fill;
      AutoSize = true;
      AutoSizeMode = AutoSizeMode.GrowAndShrink;
    }

    /// <summary>
    /// An editor added with neither anchor nor dock, and not sizing itself, spans its cell's width (callers anchor to
    /// the left the editors they keep narrow).
    /// </summary>
    protected override void OnControlAdded(ControlEventArgs e)
    {
      base.OnControlAdded(e);
      if (e.Control is BaseEdit && !e.Control.AutoSize && e.Control.Dock == DockStyle.None && e.Control.Anchor == (AnchorStyles.Top | AnchorStyles.Left))
        e.Control.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
    }

    /// <summary>
    /// A table capped in width is measured at that width, its flow panels wrapped to it (Mono's table measures them at
    /// no width at all, one control a row).
    /// </summary>
    public override Size GetPreferredSize(Size proposedSize)
    {
      if (MaximumSize.Width > 0 && (proposedSize.Width <= 0 || proposedSize.Width > MaximumSize.Width))
        proposedSize.Width = MaximumSize.Width;
      return base.GetPreferredSize(proposedSize);
    }

    /// <summary>
    /// Starts placing controls in the cells; EndLayout of the builder ends it.
    /// </summary>
    public TableLayoutBuilder BeginLayout()
    {
      return new TableLayoutBuilder(this);
    }

    /// <summary>
    /// count columns sized to their controls, but those given: for example (1, (0, Percent 100)) is one stretched column.
    /// </summary>
    public void InitColumnStyles(int count, params (int Index, ColumnStyle Style)[] styles)
    {
      ColumnCount = count;
      ColumnStyles.Clear();
      for (int i = 0; i < count; i++)
        ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
      foreach ((int index, ColumnStyle style) in styles)
        ColumnStyles[index] = style;
    }

    /// <summary>
    /// count rows sized to their controls, but those given.
    /// </summary>
    public void InitRowStyles(int count, params (int Index, RowStyle Style)[] styles)
    {
      RowCount = count;
      RowStyles.Clear();
      for (int i = 0; i < count; i++)
        RowStyles.Add(new RowStyle(SizeType.AutoSize));
      foreach ((int index, RowStyle style) in styles)
        RowStyles[index] = style;
    }
  }
}
