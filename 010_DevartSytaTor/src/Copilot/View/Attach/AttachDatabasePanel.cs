/*
 * Hosts two attach views in a navigation frame with transition animation turned off: page 0 is the
 * connection list panel and page 1 is the connection tree view. The back action on each page
 * switches to the other page. A database chosen on either page is raised again as this panel's
 * AttachDatabase, with this panel as the sender. FillData resets the panel to the connection list
 * and refills it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using Devart.SytaTor.Copilot.ViewModel.Attach;
using Devart.Shell;
using Devart.Windows.Forms;
using Devart.Windows.Forms.XtraBars.Navigation;
using Devart.Windows.Forms.XtraEditors;

namespace Devart.SytaTor.Copilot.View.Attach
{
    internal class AttachDatabasePanel : DXtraUserControl
    {
        #region Fields       

        private readonly DNavigationFrame navigationFrame;
        private readonly AttachDatabaseConnectionSelectorPanel connectionTree;
        private readonly AttachDatabaseConnectionTreeView treeSelector;
        #endregion Fields

        #region Constructors

        public AttachDatabasePanel(IIocContainer c)
        {
            // The base size is set before scaling so that MinimumSize, copied from ClientSize
            // after AutoScale, is the scaled size rather than 240 by 280.
            this.ClientSize = new Size(240, 280);

            this.navigationFrame = new DNavigationFrame { Name = "navigationFrame", AllowTransitionAnimation = DevExpress.Utils.DefaultBoolean.False };

            var connectionTree = new AttachDatabaseConnectionSelectorPanel(c) { Name = "connectionTree", Dock = DockStyle.Fill };
            this.connectionTree = connectionTree;
            this.connectionTree.AttachDatabase += this.Self_AttachDatabase;
            this.connectionTree.BackToPreviousView += (s, e) => ShowTreeSelector();

            var treeSelector = new AttachDatabaseConnectionTreeView(c) { Name = "connectionTree", Dock = DockStyle.Fill };
            this.treeSelector = treeSelector;
            this.treeSelector.DatabaseSelected += this.Self_AttachDatabase;
            this.treeSelector.BackButtonClicked += (s, e) => ShowConnectionTree();

            // Pages are added in this order, so the indices 0 and 1 used by ShowConnectionTree and
            // ShowTreeSelector depend on it.
            this.navigationFrame.AddPage(this.connectionTree).Padding = Padding.Empty;
            this.navigationFrame.AddPage(this.treeSelector).Padding = Padding.Empty;

            this.Padding = new Padding(8);
            this.Controls.Add(this.navigationFrame);

            Scaling.AutoScale(this, AutoScaleMode.Font);

            MinimumSize = ClientSize;
        }
        #endregion Constructors

        public bool CanAttach => true;

        public void FillData() => ShowConnectionTree();

        #region Methods

        private void ShowConnectionTree()
        {
            this.navigationFrame.SelectedPageIndex = 0;
            connectionTree.FillData();
        }

        private void ShowTreeSelector()
        {
            this.navigationFrame.SelectedPageIndex = 1;
            // Clearing the filter on every switch means the tree opens unfiltered even if it was
            // filtered on an earlier visit.
            treeSelector.ClearFilter();
        }

        #endregion Methods

        #region Events

        #region AttachDatabase

        public event EventHandler<AttachDatabaseEventArgs> AttachDatabase;


        private void Self_AttachDatabase(object sender, AttachDatabaseEventArgs e) =>
            this.AttachDatabase?.Invoke(this, e);
        #endregion AttachDatabase

        #endregion Events

    }
}
