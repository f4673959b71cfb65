/*
 * A borderless tree list that can animate a node's state image and that expands the nodes left
 * after filtering. StartAnimation attaches an animator to a node, and each frame is stored in the
 * node's Tag and repainted. The custom draw handler paints any Image found in Tag in place of the
 * standard state image. StopAnimation removes the animator and clears Tag, so normal drawing
 * resumes.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using Devart.SytaTor.UI.Animation;
using Devart.Windows.Forms.XtraTreeList;

namespace Devart.SytaTor.Copilot.View.Attach
{
    class CustomTreeList : DTreeList
    {
        public CustomTreeList()
        {
            this.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.Margin = Padding.Empty;
            this.OptionsBehavior.ExpandNodesOnFiltering = false;
            this.CustomDrawNodeImages += OnCustomDrawNodeImages;
        }

        /// <summary>
        /// Each node has at most one animator. StartAnimation on a node that is already animating
        /// does nothing, and StopAnimation on a node that is not animating does nothing.
        /// </summary>
        private readonly Dictionary<TreeListNode, Animator> animators = new Dictionary<TreeListNode, Animator>();

        public void StartAnimation(TreeListNode node)
        {
            if (!this.animators.ContainsKey(node))
            {
                var animator = new Animator();
                animator.FrameChanged += OnFrameChanged;
                animator.Start();
                this.animators.Add(node, animator);
            }

            void OnFrameChanged(object sender, Image e)
            {
                node.Tag = e;
                this.RefreshNode(node);
            }
        }

        public void StopAnimation(TreeListNode node)
        {
            if (this.animators.TryGetValue(node, out var animator))
            {
                this.animators.Remove(node);
                node.Tag = null;

                animator.Dispose();
            }
        }

        void OnCustomDrawNodeImages(object sender, CustomDrawNodeImagesEventArgs e)
        {
            if (e.Node.Tag is Image img)
            {
                e.Graphics.DrawImage(img, e.StateImageLocation);
                e.Handled = true;
            }
        }

        public override void FilterNodes(TreeListNodes nodes)
        {
            base.FilterNodes(nodes);

            // Automatic expansion on filtering is turned off in the constructor. Here each node in
            // the passed collection is expanded only if it stayed visible and has children, and
            // collapsed otherwise.
            foreach (var node in nodes)
            {
                node.Expanded = node.Visible && node.Nodes.Count > 0;
            }
        }
    }
}
