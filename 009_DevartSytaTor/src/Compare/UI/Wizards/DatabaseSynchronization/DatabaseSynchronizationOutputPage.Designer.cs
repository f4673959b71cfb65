using DevExpress.XtraEditors;
using Devart.SytaTor;
using System.Windows.Forms;
using System.Drawing;
using DevExpress.XtraEditors.Controls;

namespace Devart.SytaTor.Compare.UI.Wizards.DatabaseSynchronization
{
  partial class DatabaseSynchronizationOutputPage<TComparisonObject> 
      where TComparisonObject : class, IComparisonObject
  {
    #region [Initializing]

    private void InitializeComponent()
    {
      this.chkOpenScriptInEditor = new DevExpress.XtraEditors.CheckEdit();
      this.edOutFile = new DevExpress.XtraEditors.ButtonEdit();
      this.rbSaveToFile = new DevExpress.XtraEditors.CheckEdit();
      this.rbExecuteToDatabase = new DevExpress.XtraEditors.CheckEdit();
      this.chkRefreshAfter = new DevExpress.XtraEditors.CheckEdit();
      this.chkOpenFolder = new DevExpress.XtraEditors.CheckEdit();
      this.btScriptsFolderStructure = new DevExpress.XtraEditors.SimpleButton();
      this.rbOpenScriptInEditor = new DevExpress.XtraEditors.CheckEdit();
      this.lblWarningMessage = new LabelControl();
      this.tlpLayout = new TableLayoutPanel();
      this.pnEditor = new FlowLayoutPanel();
      this.pnAppendTimestamp = new FlowLayoutPanel();
      this.chkAppendTimestamp = new DevExpress.XtraEditors.CheckEdit();
      this.sourceTargetPanel = new Devart.SytaTor.Controls.SourceTargetPanelLarge();

      ((System.ComponentModel.ISupportInitialize)(this.chkOpenScriptInEditor.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.edOutFile.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.rbSaveToFile.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.rbExecuteToDatabase.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.chkRefreshAfter.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.chkOpenFolder.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.rbOpenScriptInEditor.Properties)).BeginInit();
      this.tlpLayout.SuspendLayout();
      this.pnEditor.SuspendLayout();
      this.pnAppendTimestamp.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.chkAppendTimestamp.Properties)).BeginInit();
      this.SuspendLayout();

      this.chkOpenScriptInEditor.Enabled = false;
      this.chkOpenScriptInEditor.Location = new System.Drawing.Point(0, 0);
      this.chkOpenScriptInEditor.Margin = new System.Windows.Forms.Padding(0);
      this.chkOpenScriptInEditor.Name = "chkOpenScriptInEditor";
      this.chkOpenScriptInEditor.Properties.AutoWidth = true;
      this.chkOpenScriptInEditor.Properties.Caption = "Open in the internal e&ditor";
      this.chkOpenScriptInEditor.Size = new System.Drawing.Size(148, 19);
      this.chkOpenScriptInEditor.TabIndex = 5;
      // 
      // edOutFile
      // 
      this.edOutFile.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
      this.edOutFile.EditValue = "";
      this.edOutFile.Enabled = false;
      this.edOutFile.Location = new System.Drawing.Point(48, 82);
      this.edOutFile.Margin = new System.Windows.Forms.Padding(16, 4, 0, 4);
      this.edOutFile.Name = "edOutFile";
      this.edOutFile.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph),
            new DevExpress.XtraEditors.Controls.EditorButton()});
      this.edOutFile.Size = new System.Drawing.Size(646, 20);
      this.edOutFile.TabIndex = 3;
      this.edOutFile.ButtonClick += new ButtonPressedEventHandler(this.edOutFile_ButtonClick);
      this.edOutFile.TextChanged += new System.EventHandler(this.edOutFile_TextChanged);

      // 
      // rbSaveToFile
      // 
      this.tlpLayout.SetColumnSpan(this.rbSaveToFile, 2);
      this.rbSaveToFile.Location = new System.Drawing.Point(32, 59);
      this.rbSaveToFile.Margin = new System.Windows.Forms.Padding(0, 4, 0, 4);
      this.rbSaveToFile.Name = "rbSaveToFile";
      this.rbSaveToFile.Properties.AutoWidth = true;
      this.rbSaveToFile.Properties.Caption = "&Save the script to a file";
      this.rbSaveToFile.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
      this.rbSaveToFile.Properties.RadioGroupIndex = 0;
      this.rbSaveToFile.Size = new System.Drawing.Size(133, 19);
      this.rbSaveToFile.TabIndex = 1;
      this.rbSaveToFile.TabStop = false;
      this.rbSaveToFile.CheckedChanged += new System.EventHandler(this.OnSaveToFileCheckedChanged);
      // 
      // rbExecuteToDatabase
      // 
      this.tlpLayout.SetColumnSpan(this.rbExecuteToDatabase, 2);
      this.rbExecuteToDatabase.Location = new System.Drawing.Point(32, 158);
      this.rbExecuteToDatabase.Margin = new System.Windows.Forms.Padding(0, 4, 0, 4);
      this.rbExecuteToDatabase.Name = "rbExecuteToDatabase";
      this.rbExecuteToDatabase.Properties.AutoWidth = true;
      this.rbExecuteToDatabase.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
      this.rbExecuteToDatabase.Properties.RadioGroupIndex = 0;
      this.rbExecuteToDatabase.Size = new System.Drawing.Size(69, 19);
      this.rbExecuteToDatabase.TabIndex = 2;
      this.rbExecuteToDatabase.TabStop = false;
      this.rbExecuteToDatabase.CheckedChanged += new System.EventHandler(this.SynchronizationType_CheckedChanged);
      // 
      // chkRefreshAfter
      // 
      this.tlpLayout.SetColumnSpan(this.chkRefreshAfter, 2);
      this.chkRefreshAfter.Enabled = false;
      this.chkRefreshAfter.Location = new System.Drawing.Point(48, 200);
      this.chkRefreshAfter.Margin = new System.Windows.Forms.Padding(16, 4, 0, 4);
      this.chkRefreshAfter.Name = "chkRefreshAfter";
      this.chkRefreshAfter.Properties.AutoWidth = true;
      this.chkRefreshAfter.Properties.Caption = "&Refresh comparison results after successful synchronization";
      this.chkRefreshAfter.Size = new System.Drawing.Size(309, 19);
      this.chkRefreshAfter.TabIndex = 6;
      // 
      // chkOpenFolder
      // 
      this.tlpLayout.SetColumnSpan(this.chkOpenFolder, 2);
      this.chkOpenFolder.Enabled = false;
      this.chkOpenFolder.Location = new System.Drawing.Point(48, 181);
      this.chkOpenFolder.Margin = new System.Windows.Forms.Padding(16, 4, 0, 4);
      this.chkOpenFolder.Name = "chkOpenFolder";
      this.chkOpenFolder.Properties.AutoWidth = true;
      this.chkOpenFolder.Properties.Caption = "O&pen the folder containing the output files ";
      this.chkOpenFolder.Size = new System.Drawing.Size(229, 19);
      this.chkOpenFolder.TabIndex = 6;
      this.chkOpenFolder.Visible = false;
      // 
      // btScriptsFolderStructure
      // 
      this.tlpLayout.SetColumnSpan(this.btScriptsFolderStructure, 2);
      this.btScriptsFolderStructure.Enabled = false;
      this.btScriptsFolderStructure.Location = new System.Drawing.Point(48, 223);
      this.btScriptsFolderStructure.Margin = new System.Windows.Forms.Padding(16, 4, 4, 4);
      this.btScriptsFolderStructure.Name = "btScriptsFolderStructure";
      this.btScriptsFolderStructure.Size = new System.Drawing.Size(150, 23);
      this.btScriptsFolderStructure.TabIndex = 7;
      this.btScriptsFolderStructure.Text = "Scripts &Folder Structure";
      this.btScriptsFolderStructure.Click += new System.EventHandler(this.btScriptsFolderStructure_Click);
      // 
      // rbOpenScriptInEditor
      // 
      this.tlpLayout.SetColumnSpan(this.rbOpenScriptInEditor, 2);
      this.rbOpenScriptInEditor.Location = new System.Drawing.Point(32, 32);
      this.rbOpenScriptInEditor.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
      this.rbOpenScriptInEditor.Name = "rbOpenScriptInEditor";
      this.rbOpenScriptInEditor.Properties.AutoWidth = true;
      this.rbOpenScriptInEditor.Properties.Caption = "&Open the synchronization script in the internal editor";
      this.rbOpenScriptInEditor.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
      this.rbOpenScriptInEditor.Properties.RadioGroupIndex = 0;
      this.rbOpenScriptInEditor.Size = new System.Drawing.Size(274, 19);
      this.rbOpenScriptInEditor.TabIndex = 0;
      this.rbOpenScriptInEditor.TabStop = false;
      // 
      // lblWarningMessage
      // 
      this.lblWarningMessage.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left) 
                        | AnchorStyles.Right)));
      this.lblWarningMessage.Appearance.Options.UseTextOptions = true;
      this.lblWarningMessage.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
      this.lblWarningMessage.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
      this.lblWarningMessage.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.LeftCenter;
      this.lblWarningMessage.Location = new System.Drawing.Point(32, 288);
      this.lblWarningMessage.Margin = new System.Windows.Forms.Padding(0);
      this.lblWarningMessage.Name = "lblWarningMessage";
      this.lblWarningMessage.Size = new System.Drawing.Size(662, 0);
      this.lblWarningMessage.TabIndex = 9;
      this.lblWarningMessage.UseMnemonic = false;
      // 
      // tlpLayout
      // 
      this.tlpLayout.ColumnCount = 2;
      this.tlpLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
      this.tlpLayout.ColumnStyles.Add(new ColumnStyle());
      this.tlpLayout.Controls.Add(this.rbOpenScriptInEditor, 0, 0);
      this.tlpLayout.Controls.Add(this.rbSaveToFile, 0, 1);
      this.tlpLayout.Controls.Add(this.edOutFile, 0, 2);
      this.tlpLayout.Controls.Add(this.pnEditor, 0, 3);
      this.tlpLayout.Controls.Add(this.pnAppendTimestamp, 0, 4);
      this.tlpLayout.Controls.Add(this.rbExecuteToDatabase, 0, 5);
      this.tlpLayout.Controls.Add(this.chkOpenFolder, 0, 6);
      this.tlpLayout.Controls.Add(this.chkRefreshAfter, 0, 7);
      this.tlpLayout.Controls.Add(this.btScriptsFolderStructure, 0, 8);
      this.tlpLayout.Controls.Add(this.lblWarningMessage, 0, 9);
      this.tlpLayout.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tlpLayout.Location = new System.Drawing.Point(0, 70);
      this.tlpLayout.Name = "tlpLayout";
      this.tlpLayout.Padding = new System.Windows.Forms.Padding(8, 0, 8, 8);
      this.tlpLayout.RowCount = 8;
      this.tlpLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tlpLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tlpLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tlpLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tlpLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tlpLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tlpLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tlpLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tlpLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tlpLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(SizeType.Absolute, 20F));
      this.tlpLayout.Size = new System.Drawing.Size(726, 320);
      this.tlpLayout.TabIndex = 8;
      // 
      // pnEditor
      // 
      this.pnEditor.AutoSize = true;
      this.pnEditor.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.tlpLayout.SetColumnSpan(this.pnEditor, 2);
      this.pnEditor.Controls.Add(this.chkOpenScriptInEditor);
      this.pnEditor.Location = new System.Drawing.Point(48, 112);
      this.pnEditor.Margin = new System.Windows.Forms.Padding(16, 4, 0, 4);
      this.pnEditor.Name = "pnEditor";
      this.pnEditor.Size = new System.Drawing.Size(148, 19);
      this.pnEditor.TabIndex = 8;
      this.pnEditor.WrapContents = false;
      // 
      // pnAppendTimestamp
      // 
      this.pnAppendTimestamp.AutoSize = true;
      this.pnAppendTimestamp.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.tlpLayout.SetColumnSpan(this.pnAppendTimestamp, 2);
      this.pnAppendTimestamp.Controls.Add(this.chkAppendTimestamp);
      this.pnAppendTimestamp.Location = new System.Drawing.Point(48, 131);
      this.pnAppendTimestamp.Margin = new System.Windows.Forms.Padding(16, 4, 0, 4);
      this.pnAppendTimestamp.Name = "pnAppendTimestamp";
      this.pnAppendTimestamp.Size = new System.Drawing.Size(189, 19);
      this.pnAppendTimestamp.TabIndex = 10;
      // 
      // chkAppendTimestamp
      // 
      this.chkAppendTimestamp.Enabled = false;
      this.chkAppendTimestamp.Location = new System.Drawing.Point(0, 0);
      this.chkAppendTimestamp.Margin = new System.Windows.Forms.Padding(0);
      this.chkAppendTimestamp.Name = "chkAppendTimestamp";
      this.chkAppendTimestamp.Properties.AutoWidth = true;
      this.chkAppendTimestamp.Properties.Caption = "&Append timestamp to the file name";
      this.chkAppendTimestamp.Size = new System.Drawing.Size(189, 19);
      this.chkAppendTimestamp.TabIndex = 0;
      this.chkAppendTimestamp.CheckedChanged += new System.EventHandler(this.AppendTimestamp_CheckedChanged);
      // 
      // sourceTargetPanel
      // 
      this.sourceTargetPanel.AutoSize = true;
      this.sourceTargetPanel.Dock = System.Windows.Forms.DockStyle.Top;
      this.sourceTargetPanel.Location = new System.Drawing.Point(0, 0);
      this.sourceTargetPanel.Name = "sourceTargetPanel";
      this.sourceTargetPanel.Padding = new System.Windows.Forms.Padding(8);
      this.sourceTargetPanel.Size = new System.Drawing.Size(726, 70);
      this.sourceTargetPanel.TabIndex = 0;

      // 
      // DatabaseSynchronizationOutputPage
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.tlpLayout);
      this.Controls.Add(this.sourceTargetPanel);
      this.Location = new System.Drawing.Point(0, 0);
      this.Name = "DatabaseSynchronizationOutputPage";
      this.Size = new System.Drawing.Size(726, 390);
      ((System.ComponentModel.ISupportInitialize)(this.chkOpenScriptInEditor.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.edOutFile.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.rbSaveToFile.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.rbExecuteToDatabase.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.chkRefreshAfter.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.chkOpenFolder.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.rbOpenScriptInEditor.Properties)).EndInit();
      this.tlpLayout.ResumeLayout(false);
      this.tlpLayout.PerformLayout();
      this.pnEditor.ResumeLayout(false);
      this.pnEditor.PerformLayout();
      this.pnAppendTimestamp.ResumeLayout(false);
      this.pnAppendTimestamp.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.chkAppendTimestamp.Properties)).EndInit();
      this.ResumeLayout(false);
    }

    private void InitializeLocale()
    {
      this.chkOpenScriptInEditor.Properties.Caption = CompareRes.DatabaseSynchronizationOutputPage_chkOpenScriptInEditor_Properties_Caption;
      this.rbSaveToFile.Properties.Caption = CompareRes.DatabaseSynchronizationOutputPage_rbSaveToFile_Properties_Caption;
      this.chkRefreshAfter.Properties.Caption = CompareRes.DatabaseSynchronizationOutputPage_chkRefreshAfter_Properties_Caption;
      this.rbOpenScriptInEditor.Properties.Caption = CompareRes.DatabaseSynchronizationOutputPage_rbOpenScriptInEditor_Properties_Caption;
      this.chkOpenFolder.Properties.Caption = CompareRes.DatabaseSynchronizationOutputPage_chkOpenFolder_Properties_Caption;
      this.btScriptsFolderStructure.Text = CompareRes.DatabaseSynchronizationOutputPage_btScriptsFolderStructure_Text;
      this.chkAppendTimestamp.Properties.Caption = CompareRes.DatabaseSynchronizationOutputPage_chkAppendTimestamp_Properties_Caption;
    }

    #endregion
  }
}
