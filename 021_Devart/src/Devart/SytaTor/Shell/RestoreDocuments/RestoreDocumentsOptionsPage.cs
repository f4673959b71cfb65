/*
 * Option page that edits the RestoreDocuments group: which file types have their open documents
 * restored, and how often restore information is saved, from 1 to 60 minutes. LoadToControls first
 * fills the checked list from the document service's supported extensions, then UpdateFromGroup
 * checks the stored types and loads the interval. ApplyChanges turns the checked items back into a
 * '|'-separated extension string, derives RestoreOpenDocuments from it and writes every value
 * inside an edit group. The interval controls are enabled only while at least one type is checked.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Devart.Shell;
using Devart.Shell.Common;
using Devart.Shell.Controls;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace Devart.SytaTor.Shell.RestoreDocuments
{
  [EnvironmentOptionPageCategory]
  [DocumentsOptionPageCategory]
  [OptionPage(Id = "EnvRestoreDocument", Name = "OptionsForm_RestoreDocuments",
    Category = "Documents",
    Resource = typeof(ShellSR),
    Order = 30)]
  internal class RestoreDocumentsOptionsPage : Devart.Shell.UI.Forms.Options.OptionPage
  {
    public RestoreDocumentsOptionsPage()
    {
      InitializeComponent();
      InitializeStrings();
    }

    public override bool CanResetPageDefaults => true;

    public override string OptionGroupId
    {
      get { return "RestoreDocuments"; }
    }

    public override IEnumerable<string> PageOptions
    {
      get
      {
        return new string[] {"RestorableFileTypes", "AutoSaveInterval"};
      }
    }

    public override string HelpKeyword
    {
      get { return CommonHelpKeywords.OptionsEnvironmentRestore; }
    }

    public override void LoadToControls()
    {
      // List items must exist before UpdateFromGroup runs, because it only checks items already in
      // the list.
      CreateFileTypesCheckBoxes();
      UpdateFromGroup(ServiceManager.Options.GetOptionGroup(OptionGroupId));
      base.LoadToControls();
    }

    public override void ApplyChanges()
    {
      IOptionGroup group = ServiceManager.Options.StartEditGroup(OptionGroupId);
      try
      {
        StringBuilder allExtensions = new StringBuilder();
        foreach (CheckedListBoxItem item in lbxExtensions.Items)
        {
          if (item.CheckState == CheckState.Checked)
          {
            // An item value can hold several patterns joined by ';'. Each one loses its leading
            // '*' and '.' characters, so "*.sql;*.txt" appends "sql|txt|".
            string[] extensions = ((string)item.Value).Split(new char[] {';'});
            foreach (string extension in extensions)
            {
              allExtensions.Append(extension.TrimStart('*', '.')).Append('|');
            }
          }
        }

        if (allExtensions.Length > 0)
        {
          // delete last char '|'
          allExtensions.Remove(allExtensions.Length - 1, 1);
        }

        // Restoring is switched on exactly when at least one extension was collected, so
        // unchecking every type turns it off.
        group.SetValue("RestoreOpenDocuments", allExtensions.Length > 0);
        group.SetValue("RestorableFileTypes", allExtensions.ToString());
        group.SetValue("AutoSaveInterval", Convert.ToInt32(edAutosaveInterval.Value));
      }
      finally
      {
        // This runs even when building the values throws, so the edit group opened above is always
        // finished.
        ServiceManager.Options.FinishEditGroup(OptionGroupId, true);
        base.ApplyChanges();
      }
    }

    public override void UpdateFromGroup(IOptionGroup group)
    {
      // Loads restorable file types from options
      lbxExtensions.UnCheckAll();
      // Stored values have no "*." prefix, so it is added back before matching. Empty pieces are
      // skipped, such as the single one that an empty stored string produces.
      string[] restorableFileTypes = group.GetValue<string>("RestorableFileTypes").Split(new char[] {'|'});
      foreach (string item in restorableFileTypes)
      {
        if (!string.IsNullOrEmpty(item))
        {
          SetCheckBoxChecked("*." + item);
        }
      }
      
      // Loads restore interval from options
      edAutosaveInterval.Value = group.GetValue<int>("AutoSaveInterval");
      // Calls the check handler directly so the interval controls' enabled state matches the
      // checks just loaded; the handler does not read these arguments.
      LbxExstencions_ItemCheck(lbxExtensions, new DevExpress.XtraEditors.Controls.ItemCheckEventArgs(0, CheckState.Checked));

      base.UpdateFromGroup(group);
    }

    private void SetCheckBoxChecked(string checkBoxTag)
    {
      // Compares the tag exactly, case included, with the ';'-separated patterns of each unchecked
      // item and checks only the first match. For example, "*.sql" checks an item valued
      // "*.sql;*.txt" but not one valued "*.SQL".
      for (int i = 0; i < lbxExtensions.Items.Count; i++)
      {
        CheckedListBoxItem item = lbxExtensions.Items[i];
        if (item.CheckState != CheckState.Checked)
        {
          string[] extensions = ((string)item.Value).ToString().Split(new char[] {';'});
          if (extensions != null && extensions.Contains(checkBoxTag))
          {
            lbxExtensions.SetItemChecked(i, true);
            return;
          }
        }
      }
    }

    private void CreateFileTypesCheckBoxes()
    {
      // create extensions check boxes
      AbstractDocumentService docService = (AbstractDocumentService)ServiceManager.GetService<IDocumentService>();
      lbxExtensions.BeginUpdate();
      try
      {
        var extensions = docService.GetSupportedExtensions();
        foreach (var extension in extensions)
        {
          // Item1 becomes the item value that ApplyChanges and SetCheckBoxChecked split on ';'.
          lbxExtensions.Items.Add(new CheckedListBoxItem(extension.Item1, extension.Item2));
        }
      }
      finally
      {
        lbxExtensions.EndUpdate();
      }
    }

    private void LbxExstencions_ItemCheck(object sender, DevExpress.XtraEditors.Controls.ItemCheckEventArgs e)
    {
      // CheckedItemsCount decides whether the interval label, editor and unit label are enabled.
      lbMin.Enabled = lbAutosaveInterval.Enabled = edAutosaveInterval.Enabled = lbxExtensions.CheckedItemsCount > 0;
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }

      base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.layoutPanel = new System.Windows.Forms.TableLayoutPanel();
      this.lbRestoreSettings = new LabelControl();
      this.lbRestorableDocuments = new LabelControl();
      this.lbAutosaveInterval = new LabelControl();
      this.edAutosaveInterval = new SpinEdit();
      this.lbMin = new LabelControl();
      this.lbxExtensions = new CheckedListBoxControl();
      this.layoutPanel.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.edAutosaveInterval.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.lbxExtensions)).BeginInit();
      this.SuspendLayout();
      // 
      // layoutPanel
      //
      this.layoutPanel.ColumnCount = 5;
      this.layoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.layoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.layoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.layoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.layoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      //
      this.layoutPanel.Controls.Add(lbRestoreSettings, 0, 0);
      this.layoutPanel.Controls.Add(lbRestorableDocuments, 0, 2);
      this.layoutPanel.Controls.Add(lbAutosaveInterval, 0, 1);
      this.layoutPanel.Controls.Add(edAutosaveInterval, 1, 1);
      this.layoutPanel.Controls.Add(lbMin, 2, 1);
      this.layoutPanel.Controls.Add(lbxExtensions, 0, 3);
      //
      this.layoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.layoutPanel.Location = new System.Drawing.Point(0, 0);
      this.layoutPanel.Margin = new Padding(0);
      this.layoutPanel.Name = "layoutPanel";
      this.layoutPanel.RowCount = 4;
      this.layoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.layoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.layoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.layoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.layoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
      this.layoutPanel.Size = new System.Drawing.Size(615, 340);
      this.layoutPanel.TabIndex = 0;
      // 
      // lbRestoreSettings
      //
      this.lbRestoreSettings.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
      this.lbRestoreSettings.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
      this.lbRestoreSettings.Appearance.Options.UseFont = true;
      this.lbRestoreSettings.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
      this.layoutPanel.SetColumnSpan(lbRestoreSettings, 5);
      this.lbRestoreSettings.LineLocation = DevExpress.XtraEditors.LineLocation.Bottom;
      this.lbRestoreSettings.LineVisible = true;
      this.lbRestoreSettings.Location = new System.Drawing.Point(0, 0);
      this.lbRestoreSettings.Margin = new Padding(0, 0, 0, 8);
      this.lbRestoreSettings.Name = "lbRestoreSettings";
      this.lbRestoreSettings.Size = new System.Drawing.Size(615, 13);
      this.lbRestoreSettings.TabIndex = 0;
      this.lbRestoreSettings.Text = "General";
      // 
      // lbRestorableDocuments
      //
      this.lbRestorableDocuments.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
      this.lbRestorableDocuments.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
      this.lbRestorableDocuments.Appearance.Options.UseFont = true;
      this.lbRestorableDocuments.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
      this.layoutPanel.SetColumnSpan(lbRestorableDocuments, 5);
      this.lbRestorableDocuments.LineVisible = true;
      this.lbRestorableDocuments.Location = new System.Drawing.Point(0, 57);
      this.lbRestorableDocuments.Margin = new Padding(0, 16, 0, 8);
      this.lbRestorableDocuments.Name = "lbRestorableDocuments";
      this.lbRestorableDocuments.Size = new System.Drawing.Size(615, 13);
      this.lbRestorableDocuments.TabIndex = 4;
      this.lbRestorableDocuments.Text = "Restorable File Types";
      // 
      // lbAutosaveInterval
      // 
      this.lbAutosaveInterval.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.lbAutosaveInterval.Location = new System.Drawing.Point(8, 24);
      this.lbAutosaveInterval.Margin = new Padding(8, 0, 4, 0);
      this.lbAutosaveInterval.Name = "lbAutosaveInterval";
      this.lbAutosaveInterval.Size = new System.Drawing.Size(150, 13);
      this.lbAutosaveInterval.TabIndex = 1;
      this.lbAutosaveInterval.Text = "&Save restore information every";
      // 
      // edAutosaveInterval
      //
      this.edAutosaveInterval.EditValue = new decimal(new int[] { 1, 0, 0, 0 });
      this.edAutosaveInterval.Location = new System.Drawing.Point(162, 21);
      this.edAutosaveInterval.Margin = new Padding(0);
      this.edAutosaveInterval.Name = "edAutosaveInterval";
      //
      this.edAutosaveInterval.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
      new DevExpress.XtraEditors.Controls.EditorButton()});
      this.edAutosaveInterval.Properties.Mask.EditMask = "#0;";
      this.edAutosaveInterval.Properties.Mask.ShowPlaceHolders = false;
      this.edAutosaveInterval.Properties.MaxValue = new decimal(new int[] { 60, 0, 0, 0 });
      this.edAutosaveInterval.Properties.MinValue = new decimal(new int[] { 1, 0, 0, 0 });
      this.edAutosaveInterval.Properties.ValidateOnEnterKey = true;
      this.edAutosaveInterval.Size = new System.Drawing.Size(40, 20);
      this.edAutosaveInterval.TabIndex = 2;
      //
      // lbMin
      //
      this.lbMin.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.lbMin.Location = new System.Drawing.Point(206, 24);
      this.lbMin.Margin = new Padding(4, 0, 0, 0);
      this.lbMin.Name = "lbMin";
      this.lbMin.Size = new System.Drawing.Size(16, 13);
      this.lbMin.TabIndex = 3;
      this.lbMin.Text = "min";
      // 
      // lbxExtensions
      //
      this.lbxExtensions.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
      this.lbxExtensions.CheckOnClick = true;
      this.layoutPanel.SetColumnSpan(lbxExtensions, 5);
      this.lbxExtensions.Cursor = System.Windows.Forms.Cursors.Default;
      this.lbxExtensions.HorizontalScrollbar = true;
      this.lbxExtensions.Location = new System.Drawing.Point(8, 78);
      this.lbxExtensions.Margin = new Padding(8, 0, 0, 0);
      this.lbxExtensions.Name = "lbxExstencions";
      this.lbxExtensions.Size = new System.Drawing.Size(607, 262);
      this.lbxExtensions.TabIndex = 7;
      this.lbxExtensions.ItemCheck += new DevExpress.XtraEditors.Controls.ItemCheckEventHandler(LbxExstencions_ItemCheck);
      // 
      // RestoreDocumentsOptionsPage
      //
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.layoutPanel);
      this.Name = "RestoreDocumentsOptionsPage";
      this.Size = new System.Drawing.Size(615, 340);
      this.layoutPanel.ResumeLayout(false);
      this.layoutPanel.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.edAutosaveInterval.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.lbxExtensions)).EndInit();
      this.ResumeLayout(false);
    }

    /// <summary>
    /// Replaces the designer's fixed captions with resource strings, so it must run after
    /// InitializeComponent has created the labels.
    /// </summary>
    private void InitializeStrings()
    {
      this.lbRestoreSettings.Text = ShellRes.RestoreDocumentsOptionsPage_lbRestoreSettings_Text;
      this.lbAutosaveInterval.Text = ShellRes.RestoreDocumentsOptionsPage_lbAutosaveInterval_Text;
      this.lbMin.Text = ShellRes.RestoreDocumentsOptionsPage_lbMin_Text;
      this.lbRestorableDocuments.Text = ShellRes.RestoreDocumentsOptionsPage_lbRestorableDocuments_Text;
    }

    #endregion

    private IContainer components;
    private TableLayoutPanel layoutPanel;
    private LabelControl lbRestoreSettings;
    private LabelControl lbRestorableDocuments;
    private LabelControl lbAutosaveInterval;
    private SpinEdit edAutosaveInterval;
    private LabelControl lbMin;
    private CheckedListBoxControl lbxExtensions;
  }
}
