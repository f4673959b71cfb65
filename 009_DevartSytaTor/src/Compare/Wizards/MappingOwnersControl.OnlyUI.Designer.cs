using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using Devart.SytaTor;
using Devart.SytaTor.Compare;
using Devart.Shell;
using Devart.Shell.Controls;
using DevExpress.Utils;
using RepositoryItemTextEdit = DevExpress.XtraEditors.Repository.RepositoryItemTextEdit;

namespace Devart.SytaTor.Compare.Wizards
{
    public partial class MappingOwnersControl
    {
        /// <summary>
        /// Initialize component.
        /// </summary>
        private void InitializeComponent()
        {
            this.gridControl = new Devart.Shell.Controls.CustomGridControl();
            this.gridView = new Devart.Shell.Controls.CheckColumnGridView();
            this.repositoryItemTarget = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.lbSpecifyConnections = new DevExpress.XtraEditors.LabelControl();
            this.lbSpecifyOwners = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTarget)).BeginInit();
            this.SuspendLayout();
            // 
            // gridControl
            // 
            this.gridControl.CurrentPageOffset = 0;
            this.gridControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridControl.EditImmediatelly = false;
            this.gridControl.Location = new System.Drawing.Point(0, 17);
            this.gridControl.MainView = this.gridView;
            this.gridControl.Name = "gridControl";
            this.gridControl.PopupMenu = null;
            this.gridControl.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTarget});
            this.gridControl.Size = new System.Drawing.Size(415, 250);
            this.gridControl.TabIndex = 1;
            this.gridControl.UseDisabledStatePainter = false;
            this.gridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView});
            // 
            // gridView
            // 
            this.gridView.AllowEditorNullInput = false;
            this.gridView.AllowReorderingDuringCustomization = false;
            this.gridView.AlwaysShowHint = true;
            this.gridView.BestFitMaxColumnsCount = ((ushort)(0));
            this.gridView.CustomizationHelpKeyword = "Devart.Shell.VisibleColumns";
            this.gridView.DoubleClickSupressesClick = false;
            this.gridView.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
            this.gridView.GridControl = this.gridControl;
            this.gridView.KeepSelection = false;
            this.gridView.Name = "gridView";
            this.gridView.OptionsCustomization.AllowColumnMoving = false;
            this.gridView.OptionsCustomization.AllowGroup = false;
            this.gridView.OptionsMenu.EnableColumnMenu = false;
            this.gridView.OptionsMenu.EnableFooterMenu = false;
            this.gridView.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridView.OptionsNavigation.UseTabKey = false;
            this.gridView.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridView.OptionsSelection.InvertSelection = true;
            this.gridView.OptionsView.RowAutoHeight = true;
            this.gridView.OptionsView.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowAlways;
            this.gridView.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.gridView.OptionsView.ShowGroupPanel = false;
            this.gridView.OptionsView.ShowIndicator = false;
            this.gridView.SimulateMultiCheck = true;
            this.gridView.UseGdiPlusPainter = false;
            // 
            // repositoryItemTarget
            // 
            this.repositoryItemTarget.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemTarget.Name = "repositoryItemTarget";
            this.repositoryItemTarget.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.repositoryItemTarget.QueryPopUp += new System.ComponentModel.CancelEventHandler(this.repositoryItemTarget_QueryPopUp);
            this.repositoryItemTarget.EditValueChanged += new System.EventHandler(this.repositoryItemTarget_EditValueChanged);
            // 
            // lbSpecifyConnections
            // 
            this.lbSpecifyConnections.Location = new System.Drawing.Point(120, 70);
            this.lbSpecifyConnections.Name = "lbSpecifyConnections";
            this.lbSpecifyConnections.Size = new System.Drawing.Size(0, 16);
            this.lbSpecifyConnections.TabIndex = 0;
            this.lbSpecifyConnections.Visible = false;
            // 
            // lbSpecifyOwners
            // 
            this.lbSpecifyOwners.Dock = System.Windows.Forms.DockStyle.Top;
            this.lbSpecifyOwners.Location = new System.Drawing.Point(0, 0);
            this.lbSpecifyOwners.Margin = new System.Windows.Forms.Padding(0);
            this.lbSpecifyOwners.Name = "lbSpecifyOwners";
            this.lbSpecifyOwners.Padding = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.lbSpecifyOwners.Size = new System.Drawing.Size(291, 17);
            this.lbSpecifyOwners.TabIndex = 0;
            this.lbSpecifyOwners.Text = "Set the correspondence between source and target owners:";
            // 
            // MappingOwnersControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Controls.Add(this.gridControl);
            this.Controls.Add(this.lbSpecifyOwners);
            this.Name = "MappingOwnersControl";
            this.Size = new System.Drawing.Size(415, 267);
            ((System.ComponentModel.ISupportInitialize)(this.gridControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTarget)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        
        /// <summary>
        /// Initialize component resource.
        /// </summary>
        private void InitializeResources()
        {
            this.lbSpecifyOwners.Text = CompareRes.MappingOwnersControl_lbSpecifyOwners_Text;
        }

        protected Devart.Shell.Controls.CustomGridControl gridControl;
        protected Devart.Shell.Controls.CheckColumnGridView gridView;
        protected DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemTarget;
        private DevExpress.XtraEditors.LabelControl lbSpecifyOwners;
        private DevExpress.XtraEditors.LabelControl lbSpecifyConnections;
        private System.ComponentModel.IContainer components;
    }
}
