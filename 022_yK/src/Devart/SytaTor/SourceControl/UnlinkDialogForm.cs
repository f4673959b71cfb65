/*
 * Confirmation dialog for unlinking a database from version control. It shows the link's server
 * identity and database as the source, and the version control type name and repository name as
 * the target. Yes and No set DialogResult.Yes and DialogResult.No; Enter selects Yes and Escape
 * selects No. After the handle is created, the form grows to fit its localized content and is
 * re-centered on its old horizontal center.
 */
using System;
using System.Data.Common;
using System.Drawing;
using System.Windows.Forms;
using Devart.Controls;
using Devart.SytaTor;
using Devart.SytaTor.Controls;
using Devart.SytaTor.VersionControl;
using DevExpress.XtraEditors;
using Devart.Shell;
using Devart.Shell.Controls;
using LayoutInfo = Devart.Shell.Common.Utils.LayoutInfo;
using LineLocation = Devart.Controls.LineLocation;

namespace Devart.SytaTor.SourceControl
{
    public class UnlinkDialogForm : SizeableDialog
    {
        private System.ComponentModel.IContainer components;
        private TableLayoutPanel tlpMain;
        private SourceTargetPanelLarge pnSourceTarget;
        private LabelControl lbQuestion;
        private LineControl bottomLine;
        private TableLayoutPanel tlpButtons;
        private SimpleButton btYes;
        private SimpleButton btNo;

        public UnlinkDialogForm(IDatabaseToVersionControlLink link)
        {            
            InitializeComponent();
            LoadResources();
            pnSourceTarget.ArrowImageIndex = 2702;
            pnSourceTarget.SourceImageIndex = 1006;
            // A connection support object is resolved from the provider container only to read
            // ServerIdentity for display.
            IDataConnectionSupport model = ServiceManager.GetContainer(link.ConnectionModel.Provider).Resolve<IDataConnectionSupport>(link.ConnectionModel);
            pnSourceTarget.SourceServer = model.ServerIdentity;            
            pnSourceTarget.SourceDatabase = link.Database;
            pnSourceTarget.TargetImageIndex = 1821;
            pnSourceTarget.TargetServer = VersionControlUtils.GetVersionControlTypeDisplayName(link.RepositoryInfo.VersionControl);
            pnSourceTarget.TargetDatabase = link.RepositoryInfo.Name;            
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            // The old width is saved so the form can be re-centered after it resizes.
            int savedWidth = Width;            
            // Fits the client area to the preferred size of the layout after the handle exists, so
            // localized text widths are taken into account; it never shrinks below the designed size
            // (a layout of fill-docked rows may prefer next to nothing).
            ClientSize = new Size(Math.Max(ClientSize.Width, tlpMain.PreferredSize.Width), Math.Max(ClientSize.Height, tlpMain.PreferredSize.Height));
            // The fitted size becomes the minimum, and the height is also fixed through
            // MaximumSize; the width may grow up to 1500.
            MinimumSize = Size;
            MaximumSize = new Size(1500, Height);
            // The form moves left by half of the width it gained. For example, growing from 530 to
            // 630 pixels shifts it 50 pixels left.
            Left -= (Width - savedWidth) / 2;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                components?.Dispose();

            base.Dispose(disposing);
        }

        /// <summary>
        /// The main table has four rows: the source/target panel, the question label filling the
        /// remaining space, the separator line, and a 39-pixel button row. In the button row, a
        /// stretching first column pushes the fixed 83- and 91-pixel columns for Yes and No to the
        /// right edge.
        /// </summary>
        private void InitializeComponent()
        {
            tlpMain = new TableLayoutPanel();
            pnSourceTarget = new SourceTargetPanelLarge();
            lbQuestion = new LabelControl();
            bottomLine = new LineControl();
            tlpButtons = new TableLayoutPanel();
            btYes = new SimpleButton();
            btNo = new SimpleButton();
            tlpMain.SuspendLayout();
            tlpButtons.SuspendLayout();
            SuspendLayout();
            // 
            // tlpMain
            // 
            tlpMain.ColumnCount = 1;
            tlpMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tlpMain.Controls.Add(pnSourceTarget, 0, 0);
            tlpMain.Controls.Add(lbQuestion, 0, 1);
            tlpMain.Controls.Add(bottomLine, 0, 2);
            tlpMain.Controls.Add(tlpButtons, 0, 3);
            tlpMain.Dock = DockStyle.Fill;
            tlpMain.Location = new Point(0, 0);
            tlpMain.Margin = new Padding(0);
            tlpMain.Name = "tlpMain";
            tlpMain.RowCount = 4;
            tlpMain.RowStyles.Add(new RowStyle());
            tlpMain.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tlpMain.RowStyles.Add(new RowStyle());
            tlpMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 39F));
            tlpMain.Size = new Size(514, 160);
            tlpMain.TabIndex = 0;
            // 
            // pnSourceTarget
            // 
            pnSourceTarget.AutoSize = true;
            pnSourceTarget.Dock = DockStyle.Fill;
            pnSourceTarget.Location = new Point(8, 8);
            pnSourceTarget.Margin = new Padding(8, 8, 8, 0);
            pnSourceTarget.Name = "pnSourceTarget";
            pnSourceTarget.Size = new Size(498, 80);
            pnSourceTarget.SourceDatabase = "";
            pnSourceTarget.SourceServer = "";
            pnSourceTarget.TabIndex = 0;
            pnSourceTarget.TargetDatabase = "";
            pnSourceTarget.TargetServer = "";
            // 
            // lbQuestion
            // 
            lbQuestion.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            lbQuestion.AutoSizeMode = LabelAutoSizeMode.Vertical;
            lbQuestion.Dock = DockStyle.Fill;
            lbQuestion.Location = new Point(8, 88);
            lbQuestion.Margin = new Padding(8, 0, 8, 12);
            lbQuestion.Name = "lbQuestion";
            lbQuestion.Size = new Size(498, 13);
            lbQuestion.TabIndex = 1;
            lbQuestion.Text = "Are you sure you want to delete Source Control link?";
            // 
            // bottomLine
            // 
            bottomLine.AutoSizeMode = LabelAutoSizeMode.None;
            bottomLine.Dock = DockStyle.Fill;
            bottomLine.LineLocation = LineLocation.Bottom;
            bottomLine.LineVisible = true;
            bottomLine.Location = new Point(0, 119);
            bottomLine.Margin = new Padding(0);
            bottomLine.Name = "bottomLine";
            bottomLine.Size = new Size(514, 2);
            bottomLine.TabIndex = 2;
            // 
            // tlpButtons
            // 
            tlpButtons.ColumnCount = 3;
            tlpButtons.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tlpButtons.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 83F));
            tlpButtons.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 91F));
            tlpButtons.Controls.Add(btYes, 1, 0);
            tlpButtons.Controls.Add(btNo, 2, 0);
            tlpButtons.Dock = DockStyle.Fill;
            tlpButtons.Location = new Point(0, 121);
            tlpButtons.Margin = new Padding(0);
            tlpButtons.Name = "tlpButtons";
            tlpButtons.RowCount = 1;
            tlpButtons.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tlpButtons.Size = new Size(514, 39);
            tlpButtons.TabIndex = 3;
            // 
            // btYes
            // 
            btYes.DialogResult = DialogResult.Yes;
            btYes.Dock = DockStyle.Fill;
            btYes.Location = new Point(348, 8);
            btYes.Margin = new Padding(8, 8, 0, 8);
            btYes.Name = "btYes";
            btYes.Size = new Size(75, 23);
            btYes.TabIndex = 0;
            btYes.Text = "&Yes";
            // 
            // btNo
            // 
            btNo.DialogResult = DialogResult.No;
            btNo.Dock = DockStyle.Fill;
            btNo.Location = new Point(431, 8);
            btNo.Margin = new Padding(8);
            btNo.Name = "btNo";
            btNo.Size = new Size(75, 23);
            btNo.TabIndex = 1;
            btNo.Text = "&No";
            // 
            // UnlinkDialogForm
            // 
            AcceptButton = btYes;
            AutoScaleDimensions = new SizeF(6F, 13F);
            CancelButton = btNo;
            ClientSize = new Size(514, 160);
            Controls.Add(tlpMain);
            Name = "UnlinkDialogForm";
            Text = "Unlink Database From Source Control";
            tlpMain.ResumeLayout(false);
            tlpButtons.ResumeLayout(false);
            ResumeLayout(false);
        }

        /// <summary>
        /// Runs after InitializeComponent, so the localized strings replace the designer texts
        /// before OnHandleCreated measures the layout.
        /// </summary>
        private void LoadResources()
        {
            lbQuestion.Text = SourceControlRes.UnlinkDialogForm_lbQuestion_Text;
            btYes.Text = SourceControlRes.UnlinkDialogForm_btYes_Text;
            btNo.Text = SourceControlRes.UnlinkDialogForm_btNo_Text;
            Text = SourceControlRes.UnlinkDialogForm_this_Text;
        }
    }
}
