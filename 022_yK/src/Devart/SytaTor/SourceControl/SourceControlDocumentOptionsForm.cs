/*
 * Dialog that lets the user edit a group of options shown in a single OptionsEditControl that
 * fills the form. The constructor first builds the designer layout, then replaces the designer
 * texts with resource strings, then adjusts the grid and sizing. The option group is supplied only
 * through the write-only Options property. A plain Escape closes the dialog.
 */
using System.Drawing;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Base;
using Devart.Shell;
using Devart.Shell.Controls;
using System.Windows.Forms;

namespace Devart.SytaTor.SourceControl
{
    public class SourceControlDocumentOptionsForm : SizeableDialog
    {
        private System.ComponentModel.IContainer components;
        private OptionsEditControl optionsEditControl;
        private LabelControl lbCaption;

        public SourceControlDocumentOptionsForm()
        {
            InitializeComponent();
            LoadResources();
            // With EditOnEnter, a grid cell enters edit mode as soon as it gets focus.
            this.optionsEditControl.Grid.EditMode = DataGridViewEditMode.EditOnEnter;
            // This overrides the false set in InitializeComponent, so a group with one category
            // shows no category header.
            optionsEditControl.HideSingleCategory = true;
            this.LayoutInfo = Devart.Shell.Common.Utils.LayoutInfo.MoveWithParent | Devart.Shell.Common.Utils.LayoutInfo.Resizable;
            // The current size is taken after the designer layout, so the user can enlarge the
            // dialog but not shrink it below its designed size.
            this.MinimumSize = this.Size;
            // The form icon is set only when image 18 is a Bitmap.
            if (ServiceManager.Images.GetImage(18) is Bitmap icon)
                this.Icon = Icon.FromHandle(icon.GetHicon());
            this.ShowIcon = true;
        }

        public IOptionGroup Options
        {
            // Each assignment reloads the control, with null for both remaining arguments.
            set => this.optionsEditControl.LoadOptionsGroup(value, null, null);
        }

        protected override string HelpKeyword => SourceControlOperations.SourceControlHelpKeywords.SourceControlDocumentOptions;

        protected override bool ProcessDialogKey(Keys keyData)
        {
            // Escape with any modifier held is passed on to the base handling unchanged.
            if (ModifierKeys == Keys.None && keyData == Keys.Escape)
            {
                this.Close();
                return true;
            }

            return base.ProcessDialogKey(keyData);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                components?.Dispose();

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.optionsEditControl = new OptionsEditControl();
            this.lbCaption = new LabelControl();
            this.SuspendLayout();
            // 
            // optionsEditControl
            // 
            this.optionsEditControl.Dock = DockStyle.Fill;
            this.optionsEditControl.EnableDefaultButtons = false;
            this.optionsEditControl.HideSingleCategory = false;
            this.optionsEditControl.Location = new Point(8, 8);
            this.optionsEditControl.Margin = new Padding(0);
            this.optionsEditControl.Name = "optionsEditControl";
            this.optionsEditControl.OptionsId = null;
            this.optionsEditControl.VisibleButtons = OptionsEditControl.DefaultButtons.None;
            this.optionsEditControl.ShowDescription = true;
            this.optionsEditControl.Size = new Size(734, 284);
            this.optionsEditControl.TabIndex = 1;
            this.optionsEditControl.VisibleButtons = OptionsEditControl.DefaultButtons.None;
            // 
            // lbCaption
            // 
            this.lbCaption.Location = new Point(16, 20);
            this.lbCaption.Margin = new Padding(0);
            this.lbCaption.Name = "lbCaption";
            this.lbCaption.Size = new Size(163, 13);
            this.lbCaption.TabIndex = 0;
            this.lbCaption.Text = "Source Control options of the link:";
            // 
            // SourceControlDocumentOptionsForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(750, 300);
            this.Controls.Add(this.lbCaption);
            this.Controls.Add(this.optionsEditControl);
            this.Name = "SourceControlDocumentOptionsForm";
            this.Padding = new Padding(8);
            this.Text = "Source Control Settings";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Runs after InitializeComponent, so these resource strings replace the literal texts set
        /// there.
        /// </summary>
        private void LoadResources()
        {
            Text = SourceControlRes.SourceControlDocumentOptionsForm_this_Text;
            lbCaption.Text = SourceControlRes.SourceControlDocumentOptionsForm_lbCaption_Text;
        }
    }
}
