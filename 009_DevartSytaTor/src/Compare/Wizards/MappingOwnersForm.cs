/*
 * Shows a modal dialog for editing how source schemas map to target schemas, with a source/target
 * summary on top, a caller-supplied mapping control in the middle, and Reset, OK and Cancel at the
 * bottom. The constructor only resolves provider specifics. Initialize must then be called once,
 * because it builds every child control, gives the mapping control the schema mapping and the
 * comparison's mapper, and loads it. ItemChanged from the mapping control enables Reset. The three
 * buttons forward to RestoreDefaults, AcceptChanges and Cancel on that control, and OK and Cancel
 * also close the dialog.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Devart.SytaTor.Controls;
using Devart.Shell;
using Devart.Shell.Common.Utils;
using Devart.Shell.Controls;

namespace Devart.SytaTor.Compare.Wizards
{
  public class MappingOwnersForm : SizeableDialog
  {
    private SourceTargetPanelLarge sourceTargetPanel;
    private SourceTargetPanelLargePresenter sourceTargetPresenter;
    private MappingOwnersControl ownerMappingControl;
    private DevExpress.XtraEditors.SimpleButton btDefaults;
    private DevExpress.XtraEditors.SimpleButton btOk;
    private DevExpress.XtraEditors.SimpleButton btCancel;
    private System.Windows.Forms.Panel mappingPanel;
    private System.Windows.Forms.TableLayoutPanel buttonsPanel;
    private IIocContainer container;

    public MappingOwnersForm(IIocContainer container)
    {
      this.container = container;
      ProviderSpecifics = container.Resolve<CompareProviderSpecifics>();
    }

    protected CompareProviderSpecifics ProviderSpecifics { get; private set; }

    /// <summary>
    /// The mapping control must be a DataMappingOwnersControl and comparison a DatabaseComparison,
    /// or the casts throw InvalidCastException. Reset starts enabled only if some stored mapping
    /// object is Modified or not Included, or at least one source schema is unmapped. With all
    /// objects Original and included and no unmapped schemas, it starts disabled.
    /// </summary>
    public void Initialize(DataComparison comparison, ISchemaMapping schemaMapping, MappingOwnersControl ownerMappingControl, string helpKeyword = null)
    {
      this.ownerMappingControl = ownerMappingControl;

      // Must come first, because InitializeControlsText and every later line use the buttons and
      // panels created here.
      InitializeComponentProperties();
      InitializeControlsText();

      ownerMappingControl.Dock = DockStyle.Fill;
      ownerMappingControl.TabIndex = 0;
      ownerMappingControl.ItemChanged += ItemChanged;
      mappingPanel.Controls.Add(ownerMappingControl);
      ownerMappingControl.SchemaMapping = schemaMapping;
      ((DataMappingOwnersControl)ownerMappingControl).DataMapping = ((DatabaseComparison)comparison).Mapper;
      btOk.Text = CompareSR.Form_btOK_Text;
      btCancel.Text = CompareSR.Form_btCancel_Text;

      LayoutInfo = LayoutInfo.RemoveCancelButton | LayoutInfo.MaximizeHeight;
      sourceTargetPresenter = new SourceTargetPanelLargePresenter(sourceTargetPanel);
      sourceTargetPresenter.Initialize(comparison, ProviderSpecifics);

      ownerMappingControl.LoadToControls();
      btDefaults.Enabled = schemaMapping.MappingData.SchemasMap.Values.Any(x => x.Any(a => (a.State == SchemaMappingObjectState.Modified) || !a.Included)) | schemaMapping.MappingData.UnmappedSourceSchemas.Count > 0;

      if (!string.IsNullOrEmpty(helpKeyword))
      {
        HelpKeyword = helpKeyword;
      }
    }

    protected override void Dispose(bool disposing)
    {
      base.Dispose(disposing);
    }

    /// <summary>
    /// Only the height is recomputed, from btOk's Y plus its top margin, height and bottom margin.
    /// Layout is suspended so the change is laid out once on ResumeLayout.
    /// </summary>
    protected override void AdjustControls()
    {
      SuspendLayout();
      ClientSize = new System.Drawing.Size(ClientSize.Width, btOk.Location.Y + btOk.Margin.Top + btOk.Height + btOk.Margin.Bottom);
      ResumeLayout();
    }

    #region Implementation

    /// <summary>
    /// Creates and places the child controls with layout suspended, then lays everything out once
    /// at the end.
    /// </summary>
    private void InitializeComponentProperties()
    {
      btDefaults = new DevExpress.XtraEditors.SimpleButton();
      btOk = new DevExpress.XtraEditors.SimpleButton();
      btCancel = new DevExpress.XtraEditors.SimpleButton();
      sourceTargetPanel = new SourceTargetPanelLarge();
      mappingPanel = new System.Windows.Forms.Panel();
      buttonsPanel = new System.Windows.Forms.TableLayoutPanel();
      buttonsPanel.SuspendLayout();
      SuspendLayout();
      // 
      // btDefaults
      // 
      btDefaults.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
      btDefaults.Enabled = false;
      btDefaults.Location = new System.Drawing.Point(8, 0);
      btDefaults.Margin = new Padding(8, 0, 0, 0);
      btDefaults.Name = "btDefaults";
      btDefaults.Size = new System.Drawing.Size(85, 25);
      btDefaults.TabIndex = 1;
      // Placeholder caption that InitializeControlsText replaces, as it does the form's Text.
      btDefaults.Text = "&Reset";
      btDefaults.Click += DefaultsClick;
      // 
      // btOk
      // 
      btOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      // DialogResult makes the click close the modal form, and OkClick runs on the same click to
      // commit the mapping control's edits.
      btOk.DialogResult = DialogResult.OK;
      btOk.Location = new System.Drawing.Point(220, 0);
      btOk.Margin = new Padding(0, 0, 8, 0);
      btOk.Name = "btOk";
      btOk.Size = new System.Drawing.Size(75, 25);
      btOk.TabIndex = 2;
      btOk.Click += OkClick;
      // 
      // btCancel
      // 
      btCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      btCancel.DialogResult = DialogResult.Cancel;
      btCancel.Location = new System.Drawing.Point(303, 0);
      btCancel.Margin = new Padding(0, 0, 8, 0);
      btCancel.Name = "btCancel";
      btCancel.Size = new System.Drawing.Size(75, 25);
      btCancel.TabIndex = 3;
      btCancel.Click += CancelClick;
      // 
      // sourceTargetPanel
      // 
      sourceTargetPanel.AutoSize = true;
      sourceTargetPanel.Dock = DockStyle.Top;
      sourceTargetPanel.Location = new System.Drawing.Point(0, 0);
      sourceTargetPanel.Margin = new Padding(0);
      sourceTargetPanel.Name = "sourceTargetPanel";
      sourceTargetPanel.Size = new System.Drawing.Size(386, 70);
      sourceTargetPanel.TabIndex = 0;
      // 
      // pnMappingControl
      // 
      mappingPanel.Dock = DockStyle.Fill;
      mappingPanel.Location = new System.Drawing.Point(0, 88);
      mappingPanel.Name = "pnMappingControl";
      mappingPanel.Padding = new Padding(8);
      mappingPanel.Size = new System.Drawing.Size(386, 268);
      mappingPanel.TabIndex = 4;
      // 
      // pnButtons
      // 
      buttonsPanel.AutoSize = true;
      // The first column takes all spare width and the other two auto-size, so Reset stays at the
      // left edge and OK and Cancel at the right.
      buttonsPanel.ColumnCount = 3;
      buttonsPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
      buttonsPanel.ColumnStyles.Add(new ColumnStyle());
      buttonsPanel.ColumnStyles.Add(new ColumnStyle());
      buttonsPanel.Controls.Add(btDefaults, 0, 0);
      buttonsPanel.Controls.Add(btOk, 1, 0);
      buttonsPanel.Controls.Add(btCancel, 2, 0);
      buttonsPanel.Dock = DockStyle.Bottom;
      buttonsPanel.Location = new System.Drawing.Point(0, 356);
      buttonsPanel.Name = "pnButtons";
      buttonsPanel.RowCount = 1;
      buttonsPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
      buttonsPanel.Size = new System.Drawing.Size(386, 25);
      buttonsPanel.TabIndex = 5;
      // 
      // MappingOwnersForm
      // 
      AcceptButton = btOk;
      CancelButton = btCancel;
      ClientSize = new System.Drawing.Size(600, 450);
      // The Fill panel is added first because WinForms docks from the last-added control back. The
      // top and bottom panels claim their edges, and the mapping panel fills what is left.
      Controls.Add(mappingPanel);
      Controls.Add(buttonsPanel);
      Controls.Add(sourceTargetPanel);
      MinimumSize = new System.Drawing.Size(400, 440);
      Name = "MappingOwnersForm";
      Padding = new Padding(0, 8, 0, 8);
      Text = "Schemas Mapping";
      buttonsPanel.ResumeLayout(false);
      ResumeLayout(false);
      PerformLayout();
    }

    private void InitializeControlsText()
    {
      btDefaults.Text = Devart.SytaTor.CompareRes.MappingOwnersForm_btDefaults_Text;
      Text = Devart.SytaTor.CompareRes.MappingOwnersForm_this_Text;
    }

    private void ItemChanged(object sender, EventArgs e)
    {
      btDefaults.Enabled = true;
    }

    private void DefaultsClick(object sender, EventArgs e)
    {
      // Reset stays disabled after restoring defaults until the next ItemChanged enables it again.
      ownerMappingControl.RestoreDefaults();
      btDefaults.Enabled = false;
    }

    private void OkClick(object sender, EventArgs e)
    {
      ownerMappingControl.AcceptChanges();
    }

    private void CancelClick(object sender, EventArgs e)
    {
      ownerMappingControl.Cancel();
    }
    #endregion
  }
}
