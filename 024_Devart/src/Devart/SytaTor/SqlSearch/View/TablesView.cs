/*
 * Shows a check tree of databases, where each database has an optional Tables group and an
 * optional Views group holding one node per object, and turns the checks into the search filter.
 * AddDatabase builds the nodes and tags each object node with a CheckedObject. UpdateControls
 * copies the stored tag states onto the nodes and derives the group and database states. OnLeave
 * goes the other way, writing node states back to the tags and handing the checked names to
 * Filter. The canApply flag, set by NotifyObjectsChanged or the OK button and cleared by OnLeave,
 * controls whether OnLeave writes anything.
 */
using System;
using System.Collections.Generic;
using Devart.Shell;
using System.Windows.Forms;
using Devart.Shell.Controls;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using SqlSearchControls;

namespace Devart.SytaTor.SqlSearch.View
{
	partial class TablesView : TypeViewBase
    {
		public TablesView()
		{
			this.InitializeComponent();

            this.LocalizeComponent();

            this.tlObjectTypeView.Tree.SelectImageList = ServiceManager.Images.ImageList;
            // Re-evaluates the OK button after every check change, so it is enabled only while at
            // least one node is checked.
            this.tlObjectTypeView.Tree.AfterCheckNode += treeList_AfterCheckNode;
        }

        private ObjectsFilter filter;

        public ObjectsFilter Filter
        {
            get
            {
                return this.filter;
            }
            set
            {
                this.filter = value;
            }
        }
        
        public override bool IsAllowed
        {
            get
            {
                // Filter is dereferenced here and in DisplayText, AddDatabase and OnLeave, so it
                // must be assigned before any of them run.
                return Filter.DatabaseCount > 0;
            }
        }

        /// <summary>
        /// Rebuilds each node's check state from the stored CheckedObject states. A database node is
        /// Checked only when both groups are fully checked, and Unchecked only when both are fully
        /// unchecked.
        /// </summary>
        public override void UpdateControls()
        {
            this.tlObjectTypeView.Tree.BeginUpdate();

            foreach (TreeListNode node in this.tlObjectTypeView.Tree.Nodes)
            {
                // Group nodes are found by their caption text, so the caption used here must match
                // the one AddDatabase gave them.
                TreeListNode tablesNode = FindChildNode(node, GlossaryRes.Tables);

                // A missing group counts as both checked and unchecked, so a database with only
                // tables takes its state from the tables group alone.
                bool tChecked = true;
                bool vChecked = true;
                bool tUnchecked = true;
                bool vUnchecked = true;

                if (tablesNode != null)
                {
                    UpdateGroupNode(tablesNode);
                    tChecked = tablesNode.CheckState == CheckState.Checked;
                    tUnchecked = tablesNode.CheckState == CheckState.Unchecked;
                }

                TreeListNode viewsNode = FindChildNode(node, GlossaryRes.Views);

                if (viewsNode != null)
                {
                    UpdateGroupNode(viewsNode);
                    vChecked = viewsNode.CheckState == CheckState.Checked;
                    vUnchecked = viewsNode.CheckState == CheckState.Unchecked;
                }

                // определяем статус чекбокса главной ноды
                CheckState chState = CheckState.Indeterminate;

                if (tChecked & vChecked)
                    chState = CheckState.Checked;
                else if (tUnchecked & vUnchecked)
                    chState = CheckState.Unchecked;

                // If tables are Checked and views are Indeterminate, the database is
                // Indeterminate. If tables are Checked and there is no Views group, the database
                // is Checked.
                node.CheckState = chState;
                node.Visible = true;
            }

            // Expanding inside the BeginUpdate/EndUpdate pair keeps the whole rebuild to a single
            // repaint.
            this.tlObjectTypeView.Tree.ExpandAll();
            this.tlObjectTypeView.Tree.EndUpdate();
        }

        // tables/views get changed
        public void NotifyObjectsChanged(bool changed)
        {
            // This is set even when nothing changed, so the next OnLeave still writes the current
            // checks back.
            canApply = true;
            if (changed)
                this.tlObjectTypeView.Tree.ClearNodes();
        }

        public override string DisplayText
        {
            get
            {
                return Filter.Text;
            }
        }

        public override void OnLeave()
        {
            // Without a pending change or an OK click, leaving keeps the filter as it was and the
            // tags untouched.
            if (!canApply) return;

            HashSet<string> tChecked = new HashSet<string>();
            HashSet<string> vChecked = new HashSet<string>();

            bool selectAll = true;

            // parse check flags
            foreach (TreeListNode rootNode in this.tlObjectTypeView.Tree.Nodes)
            {
                // This stays true only if every database node is Checked; with no databases at
                // all, it stays true.
                selectAll &= rootNode.CheckState == CheckState.Checked;

                TreeListNode tablesNode = this.FindChildNode(rootNode, GlossaryRes.Tables);

                if (tablesNode != null)
                    this.CollectChecked(tablesNode, tChecked);

                TreeListNode viewsNode = this.FindChildNode(rootNode, GlossaryRes.Views);

                if (viewsNode != null)
                    this.CollectChecked(viewsNode, vChecked);
            }

            Filter.SelectAll = selectAll;
            // Table and view names are collected into sets as "database.name".
            Filter.SetSelectedObjects("Table", tChecked);
            Filter.SetSelectedObjects("View", vChecked);

            // Cleared so that a second OnLeave without a new change does not apply the same checks
            // again.
            canApply = false;
        }

        public void AddDatabase(string dbName, IEnumerable<string> tableNames, IEnumerable<string> viewNames)
        {
            this.tlObjectTypeView.Tree.BeginUpdate();

            // A null parent makes the database a root node, which is what UpdateControls and
            // OnLeave iterate.
            TreeListNode dbNode = this.tlObjectTypeView.Tree.AppendNode(new[] { dbName }, null, true);

            TreeListNode tablesNode = null;
            TreeListNode viewsNode = null;
            IImageRepository imgRepo = Devart.Shell.ServiceManager.Images;

            dbNode.SelectImageIndex = dbNode.ImageIndex = imgRepo.GetImageIndex(1006, SkinColors.Database);

            foreach (string tableName in tableNames)
            {
                // Groups are created on the first name only, so a database without tables or views
                // gets no such group node. This is why the readers null-check FindChildNode.
                if (tablesNode == null)
                {
                    tablesNode = this.tlObjectTypeView.Tree.AppendNode(new[] { GlossaryRes.Tables }, dbNode.Id, true);
                    tablesNode.SelectImageIndex = tablesNode.ImageIndex = imgRepo.GetImageIndex(828, SkinColors.Database);
                }

                // Tables use Filter.PrimaryImageIndex and views use SecondaryImageIndex as their
                // node image.
                this.AddObjectNode(tablesNode, Filter.PrimaryImageIndex, dbName, tableName);
            }

            foreach (string viewName in viewNames)
            {
                if (viewsNode == null)
                {
                    viewsNode = this.tlObjectTypeView.Tree.AppendNode(new[] { GlossaryRes.Views }, dbNode.Id, true);
                    viewsNode.SelectImageIndex = viewsNode.ImageIndex = imgRepo.GetImageIndex(828, SkinColors.Database);
                }

                AddObjectNode(viewsNode, Filter.SecondaryImageIndex , dbName, viewName);
            }

            this.tlObjectTypeView.Tree.EndUpdate();

            // The database node is made visible after EndUpdate, and UpdateControls later repeats
            // this for every node it touches.
            dbNode.Visible = true;
        }

        /// <summary>
        /// Every child must carry a CheckedObject tag, or the cast yields null and GetCheckState
        /// throws. A group with no children counts as Checked, because 0 equals Count.
        /// </summary>
        private void UpdateGroupNode(TreeListNode tlTablesNode)
        {
            // With 3 children, 3 checked gives Checked, 1 gives Indeterminate and 0 gives
            // Unchecked.
            int full = 0;
            foreach (TreeListNode colNode in tlTablesNode.Nodes)
            {
                CheckedObject oc = colNode.Tag as CheckedObject;
                colNode.CheckState = oc.CheckState;
                colNode.Visible = true;

                if (colNode.CheckState == CheckState.Checked)
                    full++;
            }

            tlTablesNode.CheckState = full == tlTablesNode.Nodes.Count ? CheckState.Checked : (full == 0 ? CheckState.Unchecked : CheckState.Indeterminate);
            tlTablesNode.Visible = true;
        }

        /// <summary>
        /// Writes each child's tree state back to its CheckedObject. Indeterminate counts as
        /// unchecked, and only checked names are added to the set.
        /// </summary>
        private void CollectChecked(TreeListNode tablesNode, HashSet<string> oids)
        {
            foreach (TreeListNode node in tablesNode.Nodes)
            {
                // The direct cast requires the CheckedObject tag that AddObjectNode attaches to
                // every object node.
                CheckedObject t = (CheckedObject)node.Tag;

                if (node.CheckState == CheckState.Checked)
                {
                    t.CheckState = CheckState.Checked;
                    oids.Add(t.FullName);
                }
                else
                {
                    t.CheckState = CheckState.Unchecked;
                }

            }
        }

        private TreeListNode FindChildNode(TreeListNode parentNode, string capt)
        {
            // Only direct children are searched, comparing the text of the first column; the first
            // match wins and null means no such group.
            foreach (TreeListNode node in parentNode.Nodes)
                if ((string)node.GetDisplayText(0) == capt)
                    return node;

            return null;
        }

        private void AddObjectNode(TreeListNode parentNode, int kind, string dbName, string objName)
        {
            TreeListNode tablesTableNode = this.tlObjectTypeView.Tree.AppendNode(new[] { objName }, parentNode, true);

            tablesTableNode.ImageIndex = tablesTableNode.SelectImageIndex = kind;

            CheckedObject t = new CheckedObject(dbName, objName);
            // The tag carries the database and object names that CollectChecked and
            // UpdateGroupNode read back.
            tablesTableNode.Tag = t;
        }

        #region Handlers

        private void btOk_Click(object sender, EventArgs e)
        {
            // A click with nothing checked is ignored, matching the disabled state set in
            // treeList_AfterCheckNode.
            if (this.tlObjectTypeView.Tree.GetAllCheckedNodes().Count <= 0)
                return;

            // With no subscriber the click does nothing, and canApply stays unchanged.
            if (this.DialogResult == null)
                return;

            // Arming canApply before raising the event lets the next OnLeave apply the checks.
            this.canApply = true;

            DialogResult(this, new Devart.Shell.EventArgs<bool>(true));
        }

        private void btCancel_Click(object sender, EventArgs e)
        {
            if (this.DialogResult == null)
                return;

            // The argument is false for Cancel and true for OK, and Cancel leaves canApply
            // unchanged.
            DialogResult(this, new Devart.Shell.EventArgs<bool>(false));
        }

        private void treeList_AfterCheckNode(object sender, NodeEventArgs e)
        {
            this.btOk.Enabled = this.tlObjectTypeView.Tree.GetAllCheckedNodes().Count > 0;
        }

        public event EventHandler<Devart.Shell.EventArgs<bool>> DialogResult;

        #endregion

        private void LocalizeComponent()
        {
            // Replaces the designer's fixed button captions with resource strings.
            this.btOk.Text = SqlSearchRes.TablesView_btOk_Text;
            this.btCancel.Text = SqlSearchRes.TablesView_btCancel_Text;
        }
    }
}
