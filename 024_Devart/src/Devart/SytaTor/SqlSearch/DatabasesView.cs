/*
 * Lets the user tick databases in a popup tree and writes the confirmed ticks back to a
 * DatabaseListOwner. FillNodeList rebuilds the tree from the owner's values and selection, and two
 * handlers keep the tree checks and the select-all box in step. OK with at least one tick sets a
 * confirmation flag and raises SelectedDatabasesForNext with true, while Cancel raises it with
 * false. GetDataBaseList reads the tree only when that flag is set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Devart.Shell;
using Devart.Shell.Controls;
using Devart.Windows.Forms.XtraEditors;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using Devart.SytaTor.SqlSearch.View;
using SqlSearchControls;
using Res = Devart.SytaTor.SqlSearchRes;

namespace Devart.SytaTor.SqlSearch
{
  internal class DatabasesView : ScalableControl
  {
    #region Fields
    /// <summary>
    /// Set only by OnOkClick when checked nodes exist. GetDataBaseList clears it after reading the
    /// tree, and ShowObjects clears it on each rebuild, so a popup closed any other way leaves the
    /// owner's text as it was.
    /// </summary>
    private bool isSelectionConfirmed;
    private DatabaseListOwner databasesHandler;
    private EventHandler<EventArgs<bool>> selectedDatabasesForNext;

    private IContainer components;
    private DCheckEdit chkSelectAll;
    private TableLayoutPanel tableLayoutPanel;
    private FilteredTree tlDatabasesView;
    private SimpleButton btCancel;
    private SimpleButton btOk;

    private int databaseImageIndex = ServiceManager.Images.GetImageIndex(1006, SkinColors.White);
    private int groupImageIndex = ServiceManager.Images.GetImageIndex(828, SkinColors.White);
    #endregion

    public DatabasesView()
    {
      InitializeComponent();
      InitLocalizedProperties();

      tlDatabasesView.Tree.SelectImageList = ServiceManager.Images.ImageList;
      tlDatabasesView.Tree.AfterCheckNode += new NodeEventHandler(OnAfterCheckNode);
      // OK stays enabled while the select-all box is not unchecked, so a partial selection can be
      // confirmed. It is updated as soon as the check state changes.
      Binding okBinding = new Binding("Enabled", chkSelectAll, "CheckState", true, DataSourceUpdateMode.Never);
      okBinding.Format += (s, ev) => ev.Value = (CheckState)ev.Value != CheckState.Unchecked;
      btOk.DataBindings.Add(okBinding);
    }

    #region Public methods

    public DatabaseListOwner DatabasesHandler
    {
      get { return databasesHandler; }
      set { databasesHandler = value; }
    }

    /// <summary>
    /// Without confirmation the owner's current text is returned unchanged. Otherwise the text of
    /// each checked second-level node is collected; for example, A and B ticked under the first
    /// group and C unticked under the second give SetValues([A, B]). The flag is then cleared so a
    /// later call without a new OK does not reread the tree.
    /// </summary>
    public string GetDataBaseList()
    {
      if (!isSelectionConfirmed)
        return DatabasesHandler.Text;

      List<string> connectionInfos = new List<string>();
      foreach (TreeListNode serverNode in tlDatabasesView.Tree.Nodes)
        foreach (TreeListNode databaseNode in serverNode.Nodes)
          if (databaseNode.Checked)
            connectionInfos.Add(databaseNode.GetDisplayText(0));

      DatabasesHandler.SetValues(connectionInfos);
      isSelectionConfirmed = false;

      return DatabasesHandler.Text;
    }

    public void FillNodeList()
    {
      // The filter is cleared first so the rebuilt tree shows every value; the select-all caption
      // and state are taken from the owner once the nodes exist.
      tlDatabasesView.ClearFilter();
      ShowObjects(DatabasesHandler.AllValues(), DatabasesHandler.SelectedValues());
      chkSelectAll.Properties.Caption = DatabasesHandler.AllString();
      chkSelectAll.CheckState = DatabasesHandler.SelectAll;
    }

    #endregion

    #region Private methods

    /// <summary>
    /// Rebuilds the tree between BeginUpdate and EndUpdate. A value is ticked when the owner's
    /// SelectAll is Checked or the value is in activatedDatabases, and the first ticked node gets
    /// focus after ExpandAll.
    /// </summary>
    private void ShowObjects(IEnumerable<string> objectConnActiveOrded, IEnumerable<string> activatedDatabases)
    {
      tlDatabasesView.Tree.BeginUpdate();
      tlDatabasesView.Tree.ClearNodes();
      TreeListNode firstCheck = null;

      TreeListNode primaryGroupNode = tlDatabasesView.Tree.AppendNode(new[] { DatabasesHandler.DisplayText() }, null);
      TreeListNode secondaryGroupNode = tlDatabasesView.Tree.AppendNode(new[] { DatabasesHandler.SystemString() }, null);

      primaryGroupNode.ImageIndex = primaryGroupNode.SelectImageIndex = groupImageIndex;
      secondaryGroupNode.ImageIndex = secondaryGroupNode.SelectImageIndex = groupImageIndex;

      bool isChecked = false;
      int cnt = 0;

      foreach (string objInfo in objectConnActiveOrded)
      {
        TreeListNode serverNode = !DatabasesHandler.IsSystemValue(objInfo) ? primaryGroupNode : secondaryGroupNode;
        isChecked = DatabasesHandler.SelectAll == CheckState.Checked || activatedDatabases.Contains(objInfo);
        TreeListNode databaseNode = tlDatabasesView.Tree.AppendNode(new[] { objInfo }, serverNode);
        databaseNode.ImageIndex = databaseNode.SelectImageIndex = databaseImageIndex;
        tlDatabasesView.Tree.SetNodeCheckState(databaseNode, isChecked ? CheckState.Checked : CheckState.Unchecked, true);

        if (isChecked && firstCheck == null)
          firstCheck = databaseNode;

        cnt++;
      }
      // Groups with no values are hidden, and select-all is shown only for more than one value; a
      // single database gives cnt 1 and hides it.
      primaryGroupNode.Visible = primaryGroupNode.HasChildren;
      secondaryGroupNode.Visible = secondaryGroupNode.HasChildren;
      chkSelectAll.Visible = cnt > 1;
      isSelectionConfirmed = false;

      tlDatabasesView.Tree.ExpandAll();
      if (firstCheck != null)
        tlDatabasesView.Tree.SetFocusedNode(firstCheck);
      tlDatabasesView.Tree.EndUpdate();
    }

    #endregion

    #region Event handling

    private void OnAfterCheckNode(object sender, NodeEventArgs e)
    {
      // Mirrors the tree's overall check state into select-all; AllowGrayed lets the box show the
      // mixed state of a partial selection.
      chkSelectAll.CheckState = tlDatabasesView.Tree.GetRootCheckState();
    }

    private void OnSelectAllCheckedChanged(object sender, EventArgs e)
    {
      // The grayed state falls through both branches, so reaching it from a partial tree selection
      // neither checks nor unchecks any node.
      if (chkSelectAll.CheckState == CheckState.Checked)
        tlDatabasesView.Tree.CheckAll();
      else if (chkSelectAll.CheckState == CheckState.Unchecked)
        tlDatabasesView.Tree.UncheckAll();
    }

    private void OnCancelClick(object sender, EventArgs e)
    {
      if (selectedDatabasesForNext != null)
        selectedDatabasesForNext(this, new EventArgs<bool>(false));
    }

    private void OnOkClick(object sender, EventArgs e)
    {
      // Nothing happens without a checked node. The flag is set before the event is raised so that
      // GetDataBaseList, called when the popup closes, reads the tree.
      if (tlDatabasesView.Tree.GetAllCheckedNodes().Count > 0)
      {
        if (selectedDatabasesForNext != null)
        {
          isSelectionConfirmed = true;
          selectedDatabasesForNext(this, new EventArgs<bool>(true));
        }
      }
    }

    public event EventHandler<EventArgs<bool>> SelectedDatabasesForNext
    {
      add { selectedDatabasesForNext += value; }
      remove { selectedDatabasesForNext -= value; }
    }
    #endregion

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
        components.Dispose();
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.chkSelectAll = new DCheckEdit();
      this.tableLayoutPanel = new TableLayoutPanel();
      this.btOk = new SimpleButton();
      this.btCancel = new SimpleButton();
      this.tlDatabasesView = new FilteredTree();
      ((ISupportInitialize)(this.chkSelectAll.Properties)).BeginInit();
      this.tableLayoutPanel.SuspendLayout();
      this.SuspendLayout();

      this.chkSelectAll.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this.tableLayoutPanel.SetColumnSpan(this.chkSelectAll, 3);
      this.chkSelectAll.Location = new Point(8, 8);
      this.chkSelectAll.Margin = new Padding(8, 8, 0, 0);
      this.chkSelectAll.Name = "chkSelectAll";
      this.chkSelectAll.Properties.AutoWidth = true;
      this.chkSelectAll.Properties.AllowGrayed = true;
      this.chkSelectAll.Properties.Caption = "All Databases";
      this.chkSelectAll.Size = new Size(87, 19);
      this.chkSelectAll.TabIndex = 1;
      this.chkSelectAll.CheckedChanged += new EventHandler(this.OnSelectAllCheckedChanged);

      this.tableLayoutPanel.AutoSize = true;
      this.tableLayoutPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      this.tableLayoutPanel.ColumnCount = 3;
      this.tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
      this.tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
      this.tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
      this.tableLayoutPanel.Controls.Add(this.chkSelectAll, 0, 0);
      this.tableLayoutPanel.Controls.Add(this.tlDatabasesView, 0, 1);
      this.tableLayoutPanel.Controls.Add(this.btOk, 1, 2);
      this.tableLayoutPanel.Controls.Add(this.btCancel, 2, 2);
      this.tableLayoutPanel.Dock = DockStyle.Fill;
      this.tableLayoutPanel.Location = new Point(0, 0);
      this.tableLayoutPanel.Margin = new Padding(0);
      this.tableLayoutPanel.Name = "tableLayoutPanel";
      this.tableLayoutPanel.RowCount = 3;
      this.tableLayoutPanel.RowStyles.Add(new RowStyle());
      this.tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
      this.tableLayoutPanel.RowStyles.Add(new RowStyle());
      this.tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 39F));
      this.tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 15F));
      this.tableLayoutPanel.Size = new Size(223, 336);
      this.tableLayoutPanel.TabIndex = 0;

      this.btOk.Location = new Point(57, 312);
      this.btOk.Margin = new Padding(8, 0, 4, 0);
      this.btOk.Name = "btOk";
      this.btOk.Size = new Size(75, 24);
      this.btOk.TabIndex = 2;
      this.btOk.Text = "OK";
      this.btOk.Click += new EventHandler(this.OnOkClick);

      this.btCancel.Location = new Point(140, 312);
      this.btCancel.Margin = new Padding(4, 0, 8, 0);
      this.btCancel.Name = "btCancel";
      this.btCancel.Size = new Size(75, 24);
      this.btCancel.TabIndex = 3;
      this.btCancel.Text = "Cancel";
      this.btCancel.Click += new EventHandler(this.OnCancelClick);

      this.tableLayoutPanel.SetColumnSpan(this.tlDatabasesView, 3);
      this.tlDatabasesView.Dock = DockStyle.Fill;
      this.tlDatabasesView.Font = new Font("Tahoma", 8.25F);
      this.tlDatabasesView.Location = new Point(8, 35);
      this.tlDatabasesView.Margin = new Padding(8);
      this.tlDatabasesView.Name = "tlDatabasesView";
      this.tlDatabasesView.Size = new Size(207, 269);
      this.tlDatabasesView.TabIndex = 0;

      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.Controls.Add(this.tableLayoutPanel);
      this.Name = "DatabasesView";
      this.Size = new Size(223, 336);
      ((ISupportInitialize)(this.chkSelectAll.Properties)).EndInit();
      this.tableLayoutPanel.ResumeLayout(false);
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    /// <summary>
    /// Runs after InitializeComponent and replaces its fixed captions with resource strings.
    /// </summary>
    private void InitLocalizedProperties()
    {
      chkSelectAll.Properties.Caption = Res.DatabasesView_chkSelectAll_Properties_Caption;
      btOk.Text = Res.DatabasesView_btOk_Text;
      btCancel.Text = Res.DatabasesView_btCancel_Text;
    }
  }
}
