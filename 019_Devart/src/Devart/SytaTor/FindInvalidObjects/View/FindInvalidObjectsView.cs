/*
 * Builds the control tree: a toolbar row, a one-pixel border row, then the parameters beside a
 * results-over-SQL splitter.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraBars;
using Devart.Windows.Forms.XtraBars;


namespace Devart.SytaTor.FindInvalidObjects.View
{
    public partial class FindInvalidObjectsView
    {
        /// <summary>
        /// The constructor must create parametersView before calling this, because it is placed
        /// into mainPanel here.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            standaloneBarDockControl1_Manager = new Devart.Shell.UI.XtraBars.BitmapBarManager(components);
            bar4_1 = new DBar();
            btnAnalize = new DBarLargeButtonItem();
            btnScriptAsAlter = new DBarLargeButtonItem();
            btnScriptAsDrop = new DBarLargeButtonItem();
            btnSaveCommandLine = new DBarLargeButtonItem();
            standaloneBarDockControl = new StandaloneBarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            pnToolBarBorder = new Devart.Shell.Controls.BorderControl();
            pbLogo = new PictureBox();
            mainPanel = new System.Windows.Forms.TableLayoutPanel();
            this.pnResults = new DevExpress.XtraEditors.PanelControl();
            this.splitContainer = new DevExpress.XtraEditors.SplitContainerControl();
            this.resultView = new Devart.SytaTor.FindInvalidObjects.View.InvalidObjectResultView();
            this.sqlViewer = new FindInvalidObjectsViews.InvalidObjectSqlViewer();
            this.lbInformation = new DevExpress.XtraEditors.LabelControl();

            ((ISupportInitialize)standaloneBarDockControl1_Manager).BeginInit();
            ((ISupportInitialize)(pbLogo)).BeginInit();
            (mainPanel).SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pnResults)).BeginInit();
            this.pnResults.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
            this.splitContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // standaloneBarDockControl1_Manager
            // 
            standaloneBarDockControl1_Manager.AllowCustomization = false;
            standaloneBarDockControl1_Manager.AllowQuickCustomization = false;
            standaloneBarDockControl1_Manager.AllowShowToolbarsPopup = false;
            standaloneBarDockControl1_Manager.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.bar4_1});
            standaloneBarDockControl1_Manager.DockControls.Add(standaloneBarDockControl);
            standaloneBarDockControl1_Manager.DockControls.Add(this.barDockControlBottom);
            standaloneBarDockControl1_Manager.DockControls.Add(this.barDockControlLeft);
            standaloneBarDockControl1_Manager.DockControls.Add(this.barDockControlRight);
            standaloneBarDockControl1_Manager.Form = this;
            standaloneBarDockControl1_Manager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.btnAnalize,
            this.btnScriptAsAlter,
            this.btnScriptAsDrop,
            this.btnSaveCommandLine});
            standaloneBarDockControl1_Manager.MaxItemId = 4;
            // 
            // bar4_1
            // 
            this.bar4_1.BarName = "Tools";
            this.bar4_1.DockCol = 0;
            this.bar4_1.DockRow = 0;
            this.bar4_1.DockStyle = DevExpress.XtraBars.BarDockStyle.Standalone;
            this.bar4_1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.btnAnalize),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnScriptAsAlter, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnScriptAsDrop),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnSaveCommandLine, true)});
            this.bar4_1.OptionsBar.AllowQuickCustomization = false;
            this.bar4_1.OptionsBar.DisableClose = true;
            this.bar4_1.OptionsBar.DisableCustomization = true;
            this.bar4_1.OptionsBar.DrawBorder = false;
            this.bar4_1.OptionsBar.DrawDragBorder = false;
            this.bar4_1.OptionsBar.UseWholeRow = true;
            this.bar4_1.StandaloneBarDockControl = standaloneBarDockControl;
            this.bar4_1.Text = "Tools";
            // 
            // btnAnalize
            // 
            this.btnAnalize.CaptionAlignment = DevExpress.XtraBars.BarItemCaptionAlignment.Right;
            this.btnAnalize.Enabled = false;
            this.btnAnalize.Id = 0;
            this.btnAnalize.Name = "btnAnalize";
            this.btnAnalize.ItemClick += new ItemClickEventHandler(this.btnrun_ItemClick);
            // 
            // btnScriptAsAlter
            // 
            this.btnScriptAsAlter.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            this.btnScriptAsAlter.CaptionAlignment = DevExpress.XtraBars.BarItemCaptionAlignment.Right;
            this.btnScriptAsAlter.Enabled = false;
            this.btnScriptAsAlter.Id = 1;
            this.btnScriptAsAlter.Name = "btnScriptAsAlter";
            this.btnScriptAsAlter.ItemClick += new ItemClickEventHandler(this.btnCopyQuerySql_ItemClick);
            // 
            // btnScriptAsDrop
            // 
            this.btnScriptAsDrop.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            this.btnScriptAsDrop.CaptionAlignment = DevExpress.XtraBars.BarItemCaptionAlignment.Right;
            this.btnScriptAsDrop.Enabled = false;
            this.btnScriptAsDrop.Id = 2;
            this.btnScriptAsDrop.Name = "btnScriptAsDrop";
            this.btnScriptAsDrop.ItemClick += new ItemClickEventHandler(this.btnCopyQueryDropSql_ItemClick);
            // 
            // btnSaveCommandLine
            // 
            this.btnSaveCommandLine.CaptionAlignment = DevExpress.XtraBars.BarItemCaptionAlignment.Right;
            this.btnSaveCommandLine.Enabled = true;
            this.btnSaveCommandLine.Id = 3;
            this.btnSaveCommandLine.Name = "btnSaveCommandLine";
            this.btnSaveCommandLine.ItemClick += new ItemClickEventHandler(this.btnSaveCommandLine_ItemClick);
            // 
            // standaloneBarDockControl
            //
            standaloneBarDockControl.AutoSize = true;
            standaloneBarDockControl.CausesValidation = false;
            mainPanel.SetColumnSpan(standaloneBarDockControl, 2);
            standaloneBarDockControl.Location = new System.Drawing.Point(0, 0);
            standaloneBarDockControl.Manager = standaloneBarDockControl1_Manager;
            standaloneBarDockControl.Margin = new Padding(0);
            standaloneBarDockControl.Name = "standaloneBarDockControl";
            standaloneBarDockControl.Size = new System.Drawing.Size(970, 28);
            standaloneBarDockControl.SizeChanged += new EventHandler(this.standaloneBarDockControl_SizeChanged);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 591);
            this.barDockControlBottom.Manager = standaloneBarDockControl1_Manager;
            this.barDockControlBottom.Size = new System.Drawing.Size(979, 0);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 0);
            this.barDockControlLeft.Manager = standaloneBarDockControl1_Manager;
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 591);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(979, 0);
            this.barDockControlRight.Manager = standaloneBarDockControl1_Manager;
            this.barDockControlRight.Size = new System.Drawing.Size(0, 591);
            // 
            // pnToolBarBorder
            // 
            mainPanel.SetColumnSpan(pnToolBarBorder, 3);
            pnToolBarBorder.Dock = System.Windows.Forms.DockStyle.Fill;
            pnToolBarBorder.Location = new System.Drawing.Point(0, 28);
            pnToolBarBorder.Margin = new Padding(0);
            pnToolBarBorder.Name = "pnToolBarBorder";
            pnToolBarBorder.Size = new System.Drawing.Size(979, 1);
            pnToolBarBorder.TabIndex = 3;
            pnToolBarBorder.TabStop = false;
            // 
            // pbLogo
            // 
            pbLogo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left)));
            pbLogo.BackgroundImageLayout = ImageLayout.Center;
            pbLogo.Cursor = Cursors.Hand;
            pbLogo.Location = new System.Drawing.Point(970, 4);
            pbLogo.Margin = new Padding(0, 0, 8, 0);
            pbLogo.Name = "pbLogo";
			pbLogo.Size = new System.Drawing.Size(1, 20);
            pbLogo.TabIndex = 2;
            pbLogo.TabStop = false;
            pbLogo.Visible = false;
            pbLogo.Click += new EventHandler(pbLogo_Click);
            // 
            // mainPanel
            //
            mainPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            mainPanel.ColumnCount = 3;
            mainPanel.ColumnStyles.Add(new ColumnStyle(System.Windows.Forms.SizeType.Absolute, 200F));
            mainPanel.ColumnStyles.Add(new ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            mainPanel.ColumnStyles.Add(new ColumnStyle());
            mainPanel.Controls.Add(standaloneBarDockControl, 0, 0);
            mainPanel.Controls.Add(this.pnResults, 1, 2);
            mainPanel.Controls.Add(pbLogo, 2, 0);
            mainPanel.Controls.Add(pnToolBarBorder, 0, 1);
            mainPanel.Controls.Add(this.parametersView, 0, 2);
            mainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            mainPanel.Location = new System.Drawing.Point(0, 0);
            mainPanel.Margin = new Padding(0);
            mainPanel.Name = "mainPanel";
            mainPanel.RowCount = 3;
            mainPanel.RowStyles.Add(new RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            mainPanel.RowStyles.Add(new RowStyle(System.Windows.Forms.SizeType.Absolute, 1F));
            mainPanel.RowStyles.Add(new RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			mainPanel.Size = new System.Drawing.Size(979, 591);
            mainPanel.TabIndex = 0;
            //
            // pnResults
            //
            this.pnResults.Appearance.Options.UseBackColor = true;
            this.pnResults.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            mainPanel.SetColumnSpan(this.pnResults, 2);
            this.pnResults.Controls.Add(this.splitContainer);
            this.pnResults.Controls.Add(this.lbInformation);
            this.pnResults.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnResults.Location = new System.Drawing.Point(200, 29);
            this.pnResults.Margin = new Padding(0);
            this.pnResults.Name = "pnResults";
			this.pnResults.Size = new System.Drawing.Size(779, 562);
            this.pnResults.TabIndex = 1;
            //
            // splitContainer
            //
            this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer.Horizontal = false;
            this.splitContainer.Location = new System.Drawing.Point(0, 0);
            this.splitContainer.Margin = new Padding(0);
            this.splitContainer.Name = "splitContainer";
            this.splitContainer.Panel1.Controls.Add(this.resultView);
            this.splitContainer.Panel1.MinSize = 300;
            this.splitContainer.Panel2.Controls.Add(this.sqlViewer);
            this.splitContainer.Panel2.MinSize = 200;
            this.splitContainer.Size = new System.Drawing.Size(779, 562);
            this.splitContainer.SplitterPosition = 300;
			this.splitContainer.TabIndex = 1;
            this.splitContainer.Visible = false;
            //
            // resultView
            //
            this.resultView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.resultView.Location = new System.Drawing.Point(0, 0);
            this.resultView.Margin = new Padding(0);
            this.resultView.Name = "resultView";
            this.resultView.Size = new System.Drawing.Size(779, 300);
            this.resultView.TabIndex = 0;
            //
            // sqlViewer
            //
            this.sqlViewer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sqlViewer.Location = new System.Drawing.Point(0, 0);
            this.sqlViewer.Margin = new Padding(0);
            this.sqlViewer.Name = "sqlViewer";
            this.sqlViewer.Size = new System.Drawing.Size(779, 257);
            this.sqlViewer.TabIndex = 0;
            this.sqlViewer.TabStop = false;
            this.sqlViewer.ExpandedChanged += new System.EventHandler(this.parametersPanel_SizeChanged);
            //
            // lbInformation
            //
            this.lbInformation.AllowHtmlString = true;
            this.lbInformation.Appearance.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lbInformation.Appearance.Options.UseFont = true;
            this.lbInformation.Appearance.Options.UseTextOptions = true;
            this.lbInformation.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.lbInformation.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.lbInformation.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Horizontal;
            this.lbInformation.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbInformation.Location = new System.Drawing.Point(0, 0);
            this.lbInformation.Margin = new Padding(8);
            this.lbInformation.Name = "lbInformation";
            this.lbInformation.Padding = new Padding(32);
            this.lbInformation.Size = new System.Drawing.Size(779, 562);
            this.lbInformation.TabIndex = 0;
            this.lbInformation.HyperlinkClick += new DevExpress.Utils.HyperlinkClickEventHandler(this.lbInformation_HyperlinkClick);
            // 
            // parametersView
            //
            this.parametersView.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.parametersView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.parametersView.Location = new System.Drawing.Point(0, 29);
            this.parametersView.Margin = new Padding(0);
            this.parametersView.Name = "parametersView";
            this.parametersView.Padding = new Padding(0, 0, 0, 4);
			this.parametersView.Size = new System.Drawing.Size(200, 562);
            this.parametersView.TabIndex = 0;
            //
            // FindInvalidObjectsView
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(mainPanel);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Margin = new Padding(0);
            this.Name = "FindInvalidObjectsView";
			this.Size = new System.Drawing.Size(979, 591);

            ((ISupportInitialize)standaloneBarDockControl1_Manager).EndInit();
            ((ISupportInitialize)(pbLogo)).EndInit();
            (mainPanel).ResumeLayout(false);
            (mainPanel).PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pnResults)).EndInit();
            this.pnResults.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
            this.splitContainer.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
