/*
 * Shows a header strip for a DatabaseComparison: on each side a server line, a bold database line
 * and a storage-type picture with a category overlay and a rich tooltip, plus a direction arrow
 * button, a selection-info label and a hidden filter editor. Setting Comparison hooks both
 * storage-changed events, and those events, visual style changes, UpdateControlState and
 * OnDirectionChanged all lead to UpdateState, which rebuilds every side from the comparison.
 * SetCategoryImage leaves a category bitmap in a picture box's Tag, and the Paint handler draws
 * whatever bitmap it finds there. Arrow clicks are re-raised as ArrowButtonClick.
 */
using Devart.SytaTor.UI;
using Devart.Shell;
using Devart.Shell.Controls;
using Devart.Windows.Forms.XtraEditors;
using Devart.Windows.Forms.Utils;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Devart.SytaTor.Compare.UI
{
  public class ComparisonControlTopPanel<TComparisonObject> : ScalableControl
    where TComparisonObject : class, IComparisonObject
  {
    private DatabaseComparison comparison;
    private readonly SourceTargetPanelCategoryPainter categoryPainter;
    private readonly DToolTipController toolTipController;
    private readonly FilterEdit filterEdit;
    private IContainer components;
    private TableLayoutPanel tlpLayout;
    private LabelControl lbSourceLine1;
    private LabelControl lbSourceLine2;
    private LabelControl lbTargetLine1;
    private LabelControl lbTargetLine2;
    private TransparentButton btArrow;
    private LabelControl lbSelectionInfo;
    private TableLayoutPanel pnTarget;
    private TableLayoutPanel pnSource;
    private PictureBox pbTarget;
    private PictureBox pbSource;

    public ComparisonControlTopPanel()
    {
      this.components = new Container();

      InitializeComponent();

      // Built on the components container, which Dispose releases along with it.
      this.toolTipController = new DToolTipController(this.components);
      this.categoryPainter = new SourceTargetPanelCategoryPainter();
      // Set after InitializeComponent so the bold font is applied on top of the designer's label
      // settings.
      this.lbSourceLine2.Font = VisualStyleConstants.FontUIBold;
      this.lbTargetLine2.Font = VisualStyleConstants.FontUIBold;

      // Only an initial image: UpdateState replaces it by direction, or clears it when there is no
      // comparison.
      this.btArrow.Image = ServiceManager.Images.GetImage(837);
      this.filterEdit = new FilterEdit()
      {
        Size = new Size(220, 20),
        Visible = false,
        Name = "edFilter",
        ShowCount = true
      };
      // Cell (0,0) is the left fixed-width column, the only cell InitializeComponent leaves empty.
      this.tlpLayout.Controls.Add(this.FilterControl, 0, 0);
    }

    protected override void Dispose(bool disposing)
    {
      if(disposing && this.components != null)
        this.components.Dispose();
      base.Dispose(disposing);
    }

    public event EventHandler ArrowButtonClick;

    public string ArrowButtonToolTip
    {
      get
      {
        return this.btArrow.ToolTip;
      }
      set
      {
        this.btArrow.ToolTip = value;
      }
    }

    public DatabaseComparison Comparison
    {
      get
      {
        return this.comparison;
      }
      // Always unsubscribes before subscribing, so assigning the same comparison again does not
      // leave the handlers attached twice, nor detached. UpdateState always runs, including for null.
      set
      {
        this.UnsubscribeComparisonEvents();
        if(this.comparison != value)
        {
          this.comparison = value;
        }
        this.SubscribeComparisonEvents();
        this.UpdateState();
      }
    }

    public string SelectedObjectsText
    {
      get
      {
        return this.lbSelectionInfo.Text;
      }
      set
      {
        this.lbSelectionInfo.Text = value;
      }
    }

    public bool SelectedObjectsVisible
    {
      get
      {
        return this.lbSelectionInfo.Visible;
      }
      set
      {
        this.lbSelectionInfo.Visible = value;
      }
    }

    public FilterEdit FilterControl
    {
      get
      {
        return this.filterEdit;
      }
    }

    public float RightLeftIndent
    {
      get
      {
        return this.tlpLayout.ColumnStyles[0].Width;
      }
      set
      {
        // Writes the same width to the first and last columns so the two 50% columns stay centred;
        // for example, 150 gives columns 0 and 6 each 150. The getter reads only column 0.
        this.tlpLayout.ColumnStyles[0].Width = this.tlpLayout.ColumnStyles[tlpLayout.ColumnStyles.Count - 1].Width = value;
      }
    }

    public bool ChangeDirectionEnabled
    {
      get
      {
        return this.btArrow.Enabled;
      }
      set
      {
        this.btArrow.Enabled = value;
      }
    }

    internal void UpdateControlState()
    {
      this.UpdateState();
    }

    protected override void OnVisualStyleChanged(IVisualStyleService styleService)
    {
      base.OnVisualStyleChanged(styleService);
      this.UpdateState();
    }

    private void UnsubscribeComparisonEvents()
    {
      if(this.comparison != null)
      {
        this.comparison.TargetStorageChanged -= new EventHandler(this.OnStorageChanged);
        this.comparison.SourceStorageChanged -= new EventHandler(this.OnStorageChanged);
      }
    }

    private void SubscribeComparisonEvents()
    {
      if(this.comparison != null)
      {
        this.comparison.TargetStorageChanged += new EventHandler(this.OnStorageChanged);
        this.comparison.SourceStorageChanged += new EventHandler(this.OnStorageChanged);
      }
    }

    private void UpdateState()
    {      
      // With no comparison every side is blanked and the method returns before any provider is
      // read.
      if(this.Comparison != null)
      {
        // The image follows the direction flag and is requested at 32 by 32.
        this.btArrow.Image = ServiceManager.Images.GetImage(this.Comparison.SourceToTargetDirection ? 837 : 838, 32, 32);
      }
      else
      {
        this.btArrow.Image = null;
        this.pbSource.BackgroundImage = null;
        this.pbTarget.BackgroundImage = null;
        this.lbSourceLine1.Text = this.lbSourceLine2.Text = string.Empty;
        this.lbSourceLine1.ShowToolTips = false;
        this.lbTargetLine1.Text = this.lbTargetLine2.Text = string.Empty;
        return;
      }
      // Each side is filled or blanked on its own, so one missing provider leaves the other side
      // shown.
      if(this.Comparison.SourceProvider != null)
      {
        this.lbSourceLine1.Text = this.Comparison.ProviderSpecifics.GetShortServerName(this.Comparison.SourceProvider);
        this.lbSourceLine1.ToolTip = this.Comparison.ProviderSpecifics.GetServerName(this.Comparison.SourceProvider);
        this.lbSourceLine1.ShowToolTips = true;
        // The boolean picks the side: true here for the source name, false below for the target.
        this.lbSourceLine2.Text =  this.Comparison.ProviderSpecifics.GetDatabaseName((IStorageComparison)this.Comparison, true);
        // The target passes the negated direction flag, so the two pictures always get opposite
        // values.
        this.pbSource.BackgroundImage = UiUtils.GetLargeStorageTypesImage(comparison.SourceProvider.Type, comparison.SourceToTargetDirection);
        ICategory category = this.Comparison.ProviderSpecifics.GetProviderCategory(comparison.SourceProvider);
        // Stores the category bitmap in the picture box's Tag for OnPictureBoxPaint to draw.
        this.SetCategoryImage(category, this.pbSource);
        SuperToolTipSetupArgs superToolTipSetupArgs = new SuperToolTipSetupArgs();
        superToolTipSetupArgs.Title.Text = GlossaryRes.Source;
        superToolTipSetupArgs.AllowHtmlText = DefaultBoolean.True;
        superToolTipSetupArgs.Contents.Image = UiUtils.GetLargeStorageTypesImage(comparison.SourceProvider.Type, comparison.SourceToTargetDirection);
        superToolTipSetupArgs.Contents.Text = this.Comparison.ProviderSpecifics.GetProviderTooltip(this.Comparison.SourceProvider, StorageTypeItem.GetStorageTypeString(this.Comparison.SourceProvider.Type));
        // An existing supertip is reused and set up again, so repeated updates do not attach a new
        // one each time.
        SuperToolTip superToolTip = this.toolTipController.GetSuperTip(this.pbSource);
        if(superToolTip == null)
          superToolTip = new SuperToolTip();
        superToolTip.Setup(superToolTipSetupArgs);
        this.toolTipController.SetSuperTip(this.pbSource, superToolTip);
      }
      else
      {
        this.lbSourceLine1.Text = this.lbSourceLine2.Text = string.Empty;
        this.lbSourceLine1.ShowToolTips = false;
        this.pbSource.BackgroundImage = null;
      }
      if(this.comparison.TargetProvider != null)
      {
        this.lbTargetLine1.Text = this.Comparison.ProviderSpecifics.GetShortServerName(this.Comparison.TargetProvider);
        this.lbTargetLine1.ToolTip = this.Comparison.ProviderSpecifics.GetServerName(this.Comparison.TargetProvider);
        this.lbTargetLine1.ShowToolTips = true;
        this.lbTargetLine2.Text =  this.Comparison.ProviderSpecifics.GetDatabaseName((IStorageComparison)this.Comparison, false);
        this.pbTarget.BackgroundImage = UiUtils.GetLargeStorageTypesImage(comparison.TargetProvider.Type, !comparison.SourceToTargetDirection);
        ICategory category = this.Comparison.ProviderSpecifics.GetProviderCategory(comparison.TargetProvider);
        this.SetCategoryImage(category, this.pbTarget);
        SuperToolTipSetupArgs superToolTipSetupArgs = new SuperToolTipSetupArgs();
        superToolTipSetupArgs.Title.Text = GlossaryRes.Target;
        superToolTipSetupArgs.AllowHtmlText = DefaultBoolean.True;
        superToolTipSetupArgs.Contents.Image = UiUtils.GetLargeStorageTypesImage(comparison.TargetProvider.Type, !comparison.SourceToTargetDirection);
        superToolTipSetupArgs.Contents.Text = this.Comparison.ProviderSpecifics.GetProviderTooltip(this.Comparison.TargetProvider, StorageTypeItem.GetStorageTypeString(this.Comparison.TargetProvider.Type));
        SuperToolTip superToolTip = this.toolTipController.GetSuperTip(this.pbTarget);
        if(superToolTip == null)
          superToolTip = new SuperToolTip();
        superToolTip.Setup(superToolTipSetupArgs);
        this.toolTipController.SetSuperTip(this.pbTarget, superToolTip);
      }
      else
      {
        this.lbTargetLine1.Text = this.lbTargetLine2.Text = string.Empty;
        this.lbTargetLine1.ShowToolTips = false;
        this.pbTarget.BackgroundImage = null;
      }
      // The arrow shows only when both providers exist; it also starts hidden from
      // InitializeComponent.
      this.btArrow.Visible = this.Comparison.SourceProvider != null && this.Comparison.TargetProvider != null;
    }

    /// <summary>
    /// The category service is optional; without it, or without a category, Tag is cleared and
    /// painting draws no overlay.
    /// </summary>
    private void SetCategoryImage(ICategory category, Control targetObject)
    {
      ICategoryService service = ServiceManager.TryGetService<ICategoryService>();
      if(service != null && category != null)
      {
        ICategoryImageProvider imageProviderByCategory = service.GetCategoryImageProviderByCategory(category.Id);
        targetObject.Tag = imageProviderByCategory.GetImage(category);
      }
      else
        targetObject.Tag = null;
    }

    private void OnStorageChanged(object sender, EventArgs e)
    {
      this.UpdateState();
    }

    private void OnArrowButtonClick(object sender, EventArgs e)
    {
      // Raised with this panel as sender, not the button.
      this.ArrowButtonClick?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Shared by both picture boxes; the overlay's y is always taken from the source's second
    /// label, so both sides line up. Example: Top 27, Height 16 and a bitmap 12 high give 27 + (16
    /// - 12) / 2 + 1 = 30, using integer division.
    /// </summary>
    private void OnPictureBoxPaint(object sender, PaintEventArgs e)
    {
      Control control = (Control) sender;
      if(!(control.Tag is Bitmap tag))
        return;
      int y = this.lbSourceLine2.Top + (this.lbSourceLine2.Height - tag.Height) / 2 + 1;
      this.categoryPainter.DrawCategory(e.Graphics, tag, control.Bounds, y);
    }

    /// <summary>
    /// Lays out seven columns: fixed 200, 50%, three auto-size, 50%, fixed 200. The source text
    /// goes in column 1, source picture 2, arrow 3, target picture 4, target text 5 and selection
    /// info 6. The source labels align far so their text sits next to the picture.
    /// </summary>
    private void InitializeComponent()
    {
      this.tlpLayout = new TableLayoutPanel();
      this.pbTarget = new PictureBox();
      this.pbSource = new PictureBox();
      this.pnTarget = new TableLayoutPanel();
      this.lbTargetLine2 = new LabelControl();
      this.lbTargetLine1 = new LabelControl();
      this.pnSource = new TableLayoutPanel();
      this.lbSourceLine2 = new LabelControl();
      this.lbSourceLine1 = new LabelControl();
      this.btArrow = new TransparentButton();
      this.lbSelectionInfo = new LabelControl();
      this.tlpLayout.SuspendLayout();
      ((ISupportInitialize) this.pbTarget).BeginInit();
      ((ISupportInitialize) this.pbSource).BeginInit();
      this.pnTarget.SuspendLayout();
      this.pnSource.SuspendLayout();
      this.SuspendLayout();
      // 
      // tlpLayout
      // 
      this.tlpLayout.ColumnCount = 7;
      this.tlpLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 200F));
      this.tlpLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
      this.tlpLayout.ColumnStyles.Add(new ColumnStyle());
      this.tlpLayout.ColumnStyles.Add(new ColumnStyle());
      this.tlpLayout.ColumnStyles.Add(new ColumnStyle());
      this.tlpLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
      this.tlpLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 200F));
      this.tlpLayout.Controls.Add(this.pbTarget, 4, 0);
      this.tlpLayout.Controls.Add(this.pbSource, 2, 0);
      this.tlpLayout.Controls.Add(this.pnTarget, 5, 0);
      this.tlpLayout.Controls.Add(this.pnSource, 1, 0);
      this.tlpLayout.Controls.Add(this.btArrow, 3, 0);
      this.tlpLayout.Controls.Add(this.lbSelectionInfo, 6, 0);
      this.tlpLayout.Dock = DockStyle.Fill;
      this.tlpLayout.Margin = new Padding(0);
      this.tlpLayout.Name = "tlpLayout";
      this.tlpLayout.RowCount = 1;
      this.tlpLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
      this.tlpLayout.Size = new Size(857, 48);
      this.tlpLayout.TabIndex = 0;
      // 
      // pbTarget
      // 
      this.pbTarget.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      this.pbTarget.BackgroundImageLayout = ImageLayout.Center;
      this.pbTarget.Location = new Point(428, 0);
      this.pbTarget.Margin = new Padding(0);
      this.pbTarget.Name = "pbTarget";
      this.pbTarget.Size = new Size(48, 48);
      this.pbTarget.TabIndex = 4;
      this.pbTarget.TabStop = false;
      this.pbTarget.Paint += new PaintEventHandler(this.OnPictureBoxPaint);
      // 
      // pbSource
      // 
      this.pbSource.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      this.pbSource.BackgroundImageLayout = ImageLayout.Center;
      this.pbSource.Location = new Point(380, 0);
      this.pbSource.Margin = new Padding(0);
      this.pbSource.Name = "pbSource";
      this.pbSource.Size = new Size(48, 48);
      this.pbSource.TabIndex = 4;
      this.pbSource.TabStop = false;
      this.pbSource.Paint += new PaintEventHandler(this.OnPictureBoxPaint);
      // 
      // pnTarget
      // 
      this.pnTarget.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      this.pnTarget.ColumnCount = 1;
      this.pnTarget.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
      this.pnTarget.Controls.Add(this.lbTargetLine1, 0, 0);
      this.pnTarget.Controls.Add(this.lbTargetLine2, 0, 1);
      this.pnTarget.Location = new Point(480, 0);
      this.pnTarget.Margin = new Padding(4, 0, 0, 0);
      this.pnTarget.Name = "pnTarget";
      this.pnTarget.RowCount = 2;
      this.pnTarget.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
      this.pnTarget.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
      this.pnTarget.Size = new Size(176, 48);
      this.pnTarget.TabIndex = 2;
      // 
      // lbTargetLine2
      // 
      this.lbTargetLine2.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this.lbTargetLine2.AutoEllipsis = true;
      this.lbTargetLine2.AutoSizeMode = LabelAutoSizeMode.None;
      this.lbTargetLine2.Location = new Point(3, 27);
      this.lbTargetLine2.Name = "lbTargetLine2";
      this.lbTargetLine2.Size = new Size(170, 16);
      this.lbTargetLine2.TabIndex = 1;
      // 
      // lbTargetLine1
      // 
      this.lbTargetLine1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      this.lbTargetLine1.AutoEllipsis = true;
      this.lbTargetLine1.AutoSizeMode = LabelAutoSizeMode.None;
      this.lbTargetLine1.Location = new Point(3, 5);
      this.lbTargetLine1.Name = "lbTargetLine1";
      this.lbTargetLine1.Size = new Size(170, 16);
      this.lbTargetLine1.TabIndex = 0;
      // 
      // pnSource
      // 
      this.pnSource.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      this.pnSource.ColumnCount = 1;
      this.pnSource.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
      this.pnSource.Controls.Add(this.lbSourceLine2, 0, 1);
      this.pnSource.Controls.Add(this.lbSourceLine1, 0, 0);
      this.pnSource.Location = new Point(208, 0);
      this.pnSource.Margin = new Padding(8, 0, 4, 0);
      this.pnSource.Name = "pnSource";
      this.pnSource.RowCount = 2;
      this.pnSource.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
      this.pnSource.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
      this.pnSource.Size = new Size(168, 48);
      this.pnSource.TabIndex = 1;
      // 
      // lbSourceLine2
      // 
      this.lbSourceLine2.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this.lbSourceLine2.Appearance.TextOptions.HAlignment = HorzAlignment.Far;
      this.lbSourceLine2.AutoEllipsis = true;
      this.lbSourceLine2.AutoSizeMode = LabelAutoSizeMode.None;
      this.lbSourceLine2.Location = new Point(3, 27);
      this.lbSourceLine2.Name = "lbSourceLine2";
      this.lbSourceLine2.Size = new Size(162, 16);
      this.lbSourceLine2.TabIndex = 1;
      // 
      // lbSourceLine1
      // 
      this.lbSourceLine1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      this.lbSourceLine1.Appearance.TextOptions.HAlignment = HorzAlignment.Far;
      this.lbSourceLine1.AutoEllipsis = true;
      this.lbSourceLine1.AutoSizeMode = LabelAutoSizeMode.None;
      this.lbSourceLine1.Location = new Point(3, 5);
      this.lbSourceLine1.Name = "lbSourceLine1";
      this.lbSourceLine1.Size = new Size(162, 16);
      this.lbSourceLine1.TabIndex = 0;
      // 
      // btArrow
      // 
      this.btArrow.AllowFocus = false;
      this.btArrow.Anchor = AnchorStyles.None;
      this.btArrow.ButtonType = (DevExpress.XtraEditors.CalcButtonType) 27;
      this.btArrow.ImageLocation = (DevExpress.XtraEditors.ImageLocation) 2;
      this.btArrow.Kind = (DevExpress.XtraEditors.Controls.ButtonPredefines) 0;
      this.btArrow.Location = new Point(412, 16);
      this.btArrow.Margin = new Padding(4);
      this.btArrow.Name = "btArrow";
      this.btArrow.Pushed = false;
      this.btArrow.Size = new Size(40, 40);
      this.btArrow.TabIndex = 4;
      this.btArrow.TabStop = false;
      this.btArrow.TextColor = Color.Empty;
      this.btArrow.Transparent = true;
      this.btArrow.Visible = false;
      this.btArrow.Click += new EventHandler(this.OnArrowButtonClick);
      // 
      // lbSelectionInfo
      // 
      this.lbSelectionInfo.AllowHtmlString = true;
      this.lbSelectionInfo.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      this.lbSelectionInfo.Appearance.TextOptions.HAlignment = HorzAlignment.Far;
      this.lbSelectionInfo.Appearance.TextOptions.WordWrap = WordWrap.Wrap;
      this.lbSelectionInfo.AutoSizeMode = LabelAutoSizeMode.None;
      this.lbSelectionInfo.Location = new Point(664, 8);
      this.lbSelectionInfo.Margin = new Padding(8);
      this.lbSelectionInfo.Name = "lbSelectionInfo";
      this.lbSelectionInfo.Size = new Size(185, 32);
      this.lbSelectionInfo.TabIndex = 5;
      // 
      // ComparisonControlTopPanel
      // 
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.Controls.Add(this.tlpLayout);
      this.Margin = new Padding(4);
      this.Name = "ComparisonControlTopPanel";
      this.Padding = new Padding(4);
      this.Size = new Size(865, 56);
      this.tlpLayout.ResumeLayout(false);
      ((ISupportInitialize) this.pbTarget).EndInit();
      ((ISupportInitialize) this.pbSource).EndInit();
      this.pnTarget.ResumeLayout(false);
      this.pnSource.ResumeLayout(false);
      this.ResumeLayout(false);
    }

    /// <summary>
    /// Shows the comparison's new synchronization direction: the arrow and the sides' pictures.
    /// </summary>
    public void OnDirectionChanged()
    {
      UpdateState();
    }
  }
}
