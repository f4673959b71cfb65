using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Devart.SytaTor.UI;
using Devart.Shell;
using Devart.Shell.Controls;
using Devart.Windows.Forms.Utils;
using Devart.Windows.Forms.XtraEditors;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;
using SystemColors = System.Drawing.SystemColors;

namespace Devart.SytaTor.SourceControl.Views
{
    /// <summary>
    /// Displays the source and target lines with refresh and settings buttons.
    /// </summary>
	public partial class DocumentTopPanel : Devart.Shell.Controls.ScalableControl
    {
        #region Constructors

        public DocumentTopPanel()
        {
            InitializeComponent();
            InitializeControlsValues();

            categoryPainter = new SourceTargetPanelCategoryPainter();
            var opreg = ServiceManager.GetService<IImageRepository>();
            if (opreg != null)
            {
                btnRefresh.ImageList = opreg.ImageList;
                btnRefresh.ImageIndex = opreg.GetImageIndex(43);
                btnSettings.ImageList = ServiceManager.Images.ImageList;
                btnSettings.ImageIndex = ServiceManager.Images.GetImageIndex(18);
            }

            lbSourceLine2.Font = VisualStyleConstants.FontUIBold;
            lbTargetLine2.Font = VisualStyleConstants.FontUIBold;
        }

        #endregion

        #region Events

        #region RefreshClick Event

        /// <summary>
        /// Occurs when user clicks the refresh button.
        /// </summary>
        public event EventHandler RefreshClick;

        #endregion

        #region SettingsClick Event

        /// <summary>
        /// Occurs when user clicks the settings button.
        /// </summary>
        public event EventHandler SettingsClick;

        #endregion

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets SourceLine1 text.
        /// </summary>
        public string SourceLine1
        {
            get { return lbSourceLine1.Text; }
            set { lbSourceLine1.Text = value; }
        }

        /// <summary>
        /// Gets or sets SourceLine2 text.
        /// </summary>
        public string SourceLine2
        {
            get { return lbSourceLine2.Text; }
            set { lbSourceLine2.Text = value; }
        }

        /// <summary>
        /// Gets or sets TargetLine1 text.
        /// </summary>
        public string TargetLine1
        {
            get { return lbTargetLine1.Text; }
            set { lbTargetLine1.Text = value; }
        }

        /// <summary>
        /// Gets or sets TargetLine2 text.
        /// </summary>
        public string TargetLine2
        {
            get { return lbTargetLine2.Text; }
            set { lbTargetLine2.Text = value; }
        }

        /// <summary>
        /// Gets or sets CategoryImage.
        /// </summary>
        public Image CategoryImage
        {
            get { return (Image)imageSource.Tag; }
            set { imageSource.Tag = value; }
        }

        public Image SourceImage
		{
            get { return imageSource.Appearance.Image; }
            set { imageSource.Appearance.Image = value; }
        }

        public Image TargetImage
        {
            get { return imageTarget.Appearance.Image; }
            set { imageTarget.Appearance.Image = value; }
        }

        public SuperToolTip SourceSuperTip
        {
            get { return imageSource.SuperTip; }
            set { imageSource.SuperTip = value; }
        }

        public SuperToolTip TargetSuperTip
        {
            get { return imageTarget.SuperTip; }
            set { imageTarget.SuperTip = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Disables the settings and refresh buttons.
        /// </summary>
        public void BeginWait()
        {
            btnSettings.Enabled = btnRefresh.Enabled = false;
        }

        /// <summary>
        /// Enables the settings and refresh buttons.
        /// </summary>
        public void EndWait()
        {
            btnSettings.Enabled = btnRefresh.Enabled = true;
        }

        private void OnbtnRefreshClick(object sender, EventArgs e)
        {
            if (RefreshClick != null)
                RefreshClick(sender, e);
        }

        #endregion

        #region Event Handlers

        private void OnPaintTopPanelCategory(object sender, PaintEventArgs e)
        {
            Control owner = (Control)sender;

            if (owner.Tag is Bitmap)
            {
                Bitmap catImage = (Bitmap)owner.Tag;
                int topOffset = this.lbSourceLine2.Top + (this.lbSourceLine2.Height - catImage.Height) / 2 + 3;
                categoryPainter.DrawCategory(e.Graphics, catImage, owner.Bounds, topOffset);
            }
        }

        private void OnbtnSettingClick(object sender, EventArgs e)
        {
            if (SettingsClick != null)
                SettingsClick(sender, e);
        }

        private void UpdateSourceTextStyle(object sender, EventArgs e)
        {
            lbTargetLine2.BackColor = this.BackColor;
        }

        #endregion

        #region Component Designer generated code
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


        private void InitializeComponent()
        {
            this.components = new Container();
            this.tlpSourceTarget = new TableLayoutPanel();
            this.imageSource = new LabelControl();
            this.lbSourceLine2 = new LabelControl();
            this.lbSourceLine1 = new LabelControl();
			this.toolTipController = new DToolTipController(components);
            this.imageTarget = new LabelControl();
            this.btnRefresh = new TransparentButton();
            this.lbTargetLine1 = new LabelControl();
            this.lbTargetLine2 = new TextLabel();
            this.btnSettings = new TransparentButton();
            this.tlpSourceTarget.SuspendLayout();
            this.SuspendLayout();
            // 
            // tlpSourceTarget
            // 
            this.tlpSourceTarget.AutoSize = true;
            this.tlpSourceTarget.ColumnCount = 7;
            this.tlpSourceTarget.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 24F));
            this.tlpSourceTarget.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tlpSourceTarget.ColumnStyles.Add(new ColumnStyle());
            this.tlpSourceTarget.ColumnStyles.Add(new ColumnStyle());
            this.tlpSourceTarget.ColumnStyles.Add(new ColumnStyle());
            this.tlpSourceTarget.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tlpSourceTarget.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 25F));
            this.tlpSourceTarget.Controls.Add(this.lbSourceLine2, 1, 1);
            this.tlpSourceTarget.Controls.Add(this.lbSourceLine1, 1, 0);
            this.tlpSourceTarget.Controls.Add(this.imageSource, 2, 0);
            this.tlpSourceTarget.Controls.Add(this.imageTarget, 4, 0);
            this.tlpSourceTarget.Controls.Add(this.btnRefresh, 3, 0);
            this.tlpSourceTarget.Controls.Add(this.lbTargetLine1, 5, 0);
            this.tlpSourceTarget.Controls.Add(this.lbTargetLine2, 5, 1);
            this.tlpSourceTarget.Controls.Add(this.btnSettings, 6, 0);
            this.tlpSourceTarget.Dock = DockStyle.Fill;
            this.tlpSourceTarget.Location = new Point(0, 0);
            this.tlpSourceTarget.Margin = new Padding(0, 8, 0, 8);
            this.tlpSourceTarget.Name = "tlpSourceTarget";
            this.tlpSourceTarget.RowCount = 2;
            this.tlpSourceTarget.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            this.tlpSourceTarget.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            this.tlpSourceTarget.Size = new Size(1015, 70);
            this.tlpSourceTarget.TabIndex = 8;
            // 
            // lbSourceLine2
            // 
            this.lbSourceLine2.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
						| AnchorStyles.Right)));
            this.lbSourceLine2.Appearance.TextOptions.HAlignment = HorzAlignment.Far;
            this.lbSourceLine2.AutoEllipsis = true;
            this.lbSourceLine2.AutoSizeMode = LabelAutoSizeMode.Horizontal;
            this.lbSourceLine2.Location = new Point(28, 39);
            this.lbSourceLine2.Margin = new Padding(4);
            this.lbSourceLine2.Name = "lbSourceLine2";
            this.lbSourceLine2.Size = new Size(411, 13);
            this.lbSourceLine2.TabIndex = 3;
            // 
            // lbSourceLine1
            // 
            this.lbSourceLine1.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left)
					| AnchorStyles.Right)));
            this.lbSourceLine1.Appearance.TextOptions.HAlignment = HorzAlignment.Far;
            this.lbSourceLine1.AutoEllipsis = true;
            this.lbSourceLine1.AutoSizeMode = LabelAutoSizeMode.Horizontal;
            this.lbSourceLine1.Location = new Point(28, 18);
            this.lbSourceLine1.Margin = new Padding(4);
            this.lbSourceLine1.Name = "lbSourceLine1";
            this.lbSourceLine1.Size = new Size(411, 13);
            this.lbSourceLine1.TabIndex = 2;
            // 
            // imageSource
            // 
            this.imageSource.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
						| AnchorStyles.Left)
					| AnchorStyles.Right)));
            this.imageSource.AutoSizeMode = LabelAutoSizeMode.Horizontal;
            this.imageSource.Location = new Point(446, 3);
            this.imageSource.Name = "imageSource";
            this.tlpSourceTarget.SetRowSpan(this.imageSource, 2);
            this.imageSource.Size = new Size(38, 64);
            this.imageSource.TabIndex = 10;
            this.imageSource.ToolTipController = this.toolTipController;
            this.imageSource.Paint += new PaintEventHandler(this.OnPaintTopPanelCategory);
            this.imageTarget.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
						| AnchorStyles.Left)
					| AnchorStyles.Right)));
            this.imageTarget.AutoSizeMode = LabelAutoSizeMode.Horizontal;
            this.imageTarget.Location = new Point(530, 3);
            this.imageTarget.Name = "imageTarget";
            this.tlpSourceTarget.SetRowSpan(this.imageTarget, 2);
            this.imageTarget.Size = new Size(38, 64);
            this.imageTarget.TabIndex = 12;
            this.imageTarget.ToolTipController = this.toolTipController;
            this.btnRefresh.AllowFocus = false;
            this.btnRefresh.Anchor = AnchorStyles.None;
            this.btnRefresh.ButtonType = CalcButtonType.None;
            this.btnRefresh.ImageLocation = ImageLocation.MiddleCenter;
            this.btnRefresh.Kind = ButtonPredefines.Glyph;
            this.btnRefresh.Location = new Point(495, 23);
            this.btnRefresh.Margin = new Padding(8);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Pushed = false;
            this.tlpSourceTarget.SetRowSpan(this.btnRefresh, 2);
            this.btnRefresh.Size = new Size(24, 24);
            this.btnRefresh.TabIndex = 9;
            this.btnRefresh.TabStop = false;
            this.btnRefresh.TextColor = Color.Empty;
            this.btnRefresh.ToolTip = "Refresh";
            this.btnRefresh.Transparent = true;
            this.btnRefresh.Click += new EventHandler(this.OnbtnRefreshClick);
            this.lbTargetLine1.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left)
					| AnchorStyles.Right)));
            this.lbTargetLine1.AutoEllipsis = true;
            this.lbTargetLine1.AutoSizeMode = LabelAutoSizeMode.Horizontal;
            this.lbTargetLine1.Location = new Point(575, 18);
            this.lbTargetLine1.Margin = new Padding(4);
            this.lbTargetLine1.Name = "lbTargetLine1";
            this.lbTargetLine1.Size = new Size(411, 13);
            this.lbTargetLine1.TabIndex = 2;
            this.lbTargetLine2.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
						| AnchorStyles.Right)));
            this.lbTargetLine2.Location = new Point(575, 39);
            this.lbTargetLine2.Margin = new Padding(4);
            this.lbTargetLine2.Name = "lbTargetLine2";
            this.lbTargetLine2.Properties.Appearance.BackColor = this.BackColor;
            this.lbTargetLine2.Properties.Appearance.Options.UseTextOptions = true;
            this.lbTargetLine2.Properties.Appearance.TextOptions.Trimming = Trimming.EllipsisCharacter;
            this.lbTargetLine2.Properties.Appearance.TextOptions.WordWrap = WordWrap.Wrap;
            this.lbTargetLine2.Properties.WordWrap = false;
            this.lbTargetLine2.Size = new Size(411, 13);
            this.lbTargetLine2.TabIndex = 3;
            this.btnSettings.AllowFocus = false;
            this.btnSettings.Anchor = AnchorStyles.Right;
            this.btnSettings.ButtonType = CalcButtonType.None;
            this.btnSettings.ImageLocation = ImageLocation.MiddleCenter;
            this.btnSettings.Kind = ButtonPredefines.Glyph;
            this.btnSettings.Location = new Point(991, 23);
            this.btnSettings.Margin = new Padding(0);
            this.btnSettings.Name = "btnSettings";
            this.btnSettings.Pushed = false;
            this.tlpSourceTarget.SetRowSpan(this.btnSettings, 2);
            this.btnSettings.Size = new Size(24, 24);
            this.btnSettings.TabIndex = 13;
            this.btnSettings.TabStop = false;
            this.btnSettings.TextColor = Color.Empty;
            this.btnSettings.ToolTip = "Settings";
            this.btnSettings.Transparent = true;
            this.btnSettings.Click += new EventHandler(this.OnbtnSettingClick);
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColorChanged += new EventHandler(this.UpdateSourceTextStyle);
			this.Controls.Add(this.tlpSourceTarget);
            this.Name = "DocumentTopPanel";
            this.Size = new Size(1015, 70);
            this.tlpSourceTarget.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        #region Private methods

        private void InitializeControlsValues()
        {
            btnRefresh.ToolTip = SourceControlRes.DocumentTopPanel_btnRefresh_ToolTip;
            btnSettings.ToolTip = SourceControlRes.DocumentTopPanel_btnSettings_ToolTip;
        }

        #endregion

        #region Fields

        SourceTargetPanelCategoryPainter categoryPainter;
		private IContainer components;
		private DToolTipController toolTipController;
        private TableLayoutPanel tlpSourceTarget;
        private LabelControl lbSourceLine2;
        private LabelControl lbSourceLine1;
        private LabelControl imageSource;
        private LabelControl imageTarget;
        private TransparentButton btnRefresh;
        private LabelControl lbTargetLine1;
        private TextLabel lbTargetLine2;
        private TransparentButton btnSettings;
        
        #endregion
    }
}
