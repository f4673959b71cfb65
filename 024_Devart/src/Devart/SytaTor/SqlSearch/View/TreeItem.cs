using System.Collections.Generic;
using System.Windows.Forms;

namespace Devart.SytaTor.SqlSearch.View
{
    /// <summary>
    /// представляет ноду дерева выбора БД
    /// </summary>
    internal class TreeItem
    {
        /// <summary>
        /// A picker node holding display text, value, image and check state. The sub-node list is
        /// never null.
        /// </summary>
        private CheckState cs;
        private string strValue;
        private string strText;
        private int iImageIndex;
        private ICollection<TreeItem> colSubNodes;

        /// <summary>
        /// default c-tor
        /// </summary>
        /// <param name="text">Display name</param>
        /// <param name="value">Connection name</param>
        /// <param name="imgIndex">Node image index</param>
        public TreeItem(string text, string value, int imgIndex, CheckState state = CheckState.Unchecked)
        {
            this.Value = value;
            this.Text = text;
            this.ImageIndex = imgIndex;
            this.State = state;
            this.SubNodes = new List<TreeItem>();
        }

        /// <summary>
        /// Gets or sets treenode check state
        /// </summary>
        public CheckState State
        {
            get
            {
                return cs;
            }
            set
            {
                cs = value;
            }
        }

        /// <summary>
        /// Gets database name
        /// </summary>
        public string Value
        {
            get { return strValue; }
            private set
            {
                strValue = value;
            }
        }

        /// <summary>
        /// Gets node text
        /// </summary>
        public string Text
        {
            get { return strText; }
            private set
            {
                strText = value;
            }
        }

        /// <summary>
        /// Gets image index
        /// </summary>
        public int ImageIndex
        {
            get { return iImageIndex; }
            private set { iImageIndex = value; }
        }

        /// <summary>
        /// Gets node collection
        /// </summary>
        public ICollection<TreeItem> SubNodes
        {
            // Returns the mutable list itself, so children are added through it and not copied.
            get { return colSubNodes; }
            private set { colSubNodes = value; }
        }
    }
}
