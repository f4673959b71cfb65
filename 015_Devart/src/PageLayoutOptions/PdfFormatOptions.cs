/*
 * Holds PDF page layout settings: paper kind, paper size in points, orientation, a font scale and
 * margins. The values come from built-in A4 defaults, from another instance, from printer
 * PageSettings, from the paper-kind table or from a serialized model. Equality considers only
 * paper kind, orientation and font scale, so two instances with different sizes or margins can
 * compare equal.
 */
namespace PageLayoutOptions
{
  using System;
  using System.Drawing;
  using System.Drawing.Printing;
  using DevExpress.XtraPrinting;
  using DevExpress.XtraPrinting.Native;
  using Devart.SytaTor.Documenter.Interfaces;
  using Devart.SytaTor.Documenter.Serialization;

  internal class PdfFormatOptions : IGenerationFormatOptions
  {
    #region Fields
    private PaperKind _paperKind;
    /// <summary>
    /// Stored in points; every setter path below converts to points before calling SetPaperSize.
    /// </summary>
    private SizeF _paperSize;
    private bool _landscape;
    private int _fontScale;
    private MarginsF _margins;
    #endregion

    #region Ctors
    /// <summary>
    /// Initializes a new instance of the <see cref="PdfFormatOptions"/> class.
    /// </summary>
    public PdfFormatOptions()
    {
      SetFontScale(100);
      // A4 (210 x 297 mm, about 595 x 842 points) is set without a PageSettings, whose margins
      // and orientation are asked of a printer, and a machine may have none.
      SetLandscape(false);
      SetPaperSize(new SizeF(GraphicsUnitConverter.Convert(210, GraphicsUnit.Millimeter, GraphicsUnit.Point), GraphicsUnitConverter.Convert(297, GraphicsUnit.Millimeter, GraphicsUnit.Point)));
      SetMargins(new MarginsF(20, 20, 20, 20));
      SetPaperKind(PaperKind.A4);
    }

    /// <summary>
    /// Copy-constructor
    /// </summary>
    public PdfFormatOptions(PdfFormatOptions options)
    {
      SetFontScale(options.GetFontScale());
      SetPaperKind(options.GetPaperKind());
      SetPaperSize(options.GetPaperSize());
      SetMargins(options.GetMargins());
      SetLandscape(options.GetLandscape());
    }
    #endregion

    #region Properties
    public PaperKind GetPaperKind()
    {
      return _paperKind;
    }

    public void SetPaperKind(PaperKind value)
    {
      _paperKind = value;
    }

    public SizeF GetPaperSize()
    {
      return _paperSize;
    }

    public void SetPaperSize(SizeF value)
    {
      _paperSize = value;
    }

    public bool GetLandscape()
    {
      return _landscape;
    }

    public void SetLandscape(bool value)
    {
      _landscape = value;
    }

    public int GetFontScale()
    {
      return _fontScale;
    }

    public void SetFontScale(int value)
    {
      _fontScale = value;
    }

    public MarginsF GetMargins()
    {
      return _margins;
    }

    /// <summary>
    /// Private, so margins change only through the constructors; LoadLayoutInfo and LoadFrom leave
    /// them as they are.
    /// </summary>
    private void SetMargins(MarginsF value)
    {
      _margins = value;
    }
    #endregion

    #region Methods
    public void LoadLayoutInfo(PageSettings pageSettings, bool isDocumentSizeDetermined)
    {
      ReadonlyPageData readonlyPageData = new ReadonlyPageData(pageSettings.Margins, new System.Drawing.Printing.Margins(0, 0, 0, 0), pageSettings.PaperSize.Kind, pageSettings.Landscape);

      SetLandscape(pageSettings.Landscape);
      // When the size is not yet determined, PaperSize is read in hundredths of an inch, as
      // System.Drawing reports it. For example, Letter at 850 x 1100 becomes 8.5 x 11 in, which is
      // 612 x 792 points. Otherwise the width and height are taken as millimetres.
      GraphicsUnit graphicsUnit = isDocumentSizeDetermined ? GraphicsUnit.Millimeter : GraphicsUnit.Inch;
      float paperWidth = pageSettings.PaperSize.Width;
      float paperHeight = pageSettings.PaperSize.Height;
      if (!isDocumentSizeDetermined)
      {
        paperWidth = pageSettings.PaperSize.Width / 100.0F;
        paperHeight = pageSettings.PaperSize.Height / 100.0F;
      }

      float width = GraphicsUnitConverter.Convert(paperWidth, graphicsUnit, GraphicsUnit.Point);
      float height = GraphicsUnitConverter.Convert(paperHeight, graphicsUnit, GraphicsUnit.Point);
      SetPaperSize(new SizeF(width, height));
      SetPaperKind(pageSettings.PaperSize.Kind);
    }

    /// <summary>
    /// The paper of the kind (its size in points when it is one of PaperSizesMm) in the orientation given.
    /// </summary>
    public void SetPageSettings(PaperKind paperKind, bool landscape)
    {
      SetPaperKind(paperKind);
      SetLandscape(landscape);
      SizeF size;
      // For a kind missing from the table, the earlier paper size is kept. The size is stored in
      // portrait order whatever the landscape flag is.
      if (PaperSizesMm.TryGetValue(paperKind, out size))
        SetPaperSize(new SizeF(GraphicsUnitConverter.Convert(size.Width, GraphicsUnit.Millimeter, GraphicsUnit.Point), GraphicsUnitConverter.Convert(size.Height, GraphicsUnit.Millimeter, GraphicsUnit.Point)));
    }

    /// <summary>
    /// The paper kinds the page setup offers, with their width and height in millimetres.
    /// </summary>
    public static readonly System.Collections.Generic.Dictionary<PaperKind, SizeF> PaperSizesMm = new System.Collections.Generic.Dictionary<PaperKind, SizeF>
    {
      { PaperKind.A3, new SizeF(297, 420) },
      { PaperKind.A4, new SizeF(210, 297) },
      { PaperKind.A5, new SizeF(148, 210) },
      { PaperKind.Letter, new SizeF(215.9F, 279.4F) },
      { PaperKind.Legal, new SizeF(215.9F, 355.6F) },
      { PaperKind.Tabloid, new SizeF(279.4F, 431.8F) }
    };

    public void LoadFrom(object source)
    {
      // The cast throws for a source of another type. Margins are not part of what is read here.
      PdfOptionsSerializationModel model = (PdfOptionsSerializationModel)source;

      SetFontScale(model.FontScale);
      SetLandscape(model.Landscape);
      SetPaperKind(model.PaperKind);
      SetPaperSize(model.PaperSize);
    }
    #endregion

    #region Equals
    public override bool Equals(object obj)
    {
      PdfFormatOptions p = (PdfFormatOptions)obj;
      return GetPaperKind() == p.GetPaperKind() &&
             GetLandscape() == p.GetLandscape() &&
             GetFontScale() == p.GetFontScale();
    }
    #endregion
  }
}
