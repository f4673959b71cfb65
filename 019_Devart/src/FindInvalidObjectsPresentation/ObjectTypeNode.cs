/*
 * Represents a tree node of the type filter, holding a type key, display name, image index and
 * check state, plus a child list used by group nodes. Only the check state can be changed from
 * outside; the other values are fixed by the constructor. Each node gets its own empty child list,
 * which callers fill through the reference GetChildren returns.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace FindInvalidObjectsPresentation
{
    internal class ObjectTypeNode
    {
        private CheckState checkState;
        private string displayName;
        private int imageIndex;
        private ICollection<ObjectTypeNode> children;

        /// <summary>
        /// Nodes start Unchecked unless a state is passed in.
        /// </summary>
        public ObjectTypeNode(string type, string displayName, int imageIndex, CheckState checkState = CheckState.Unchecked)
        {
            SetDisplayName(displayName);
            Type = type;
            SetImageIndex(imageIndex);
            SetCheckState(checkState);
            SetChildren(new List<ObjectTypeNode>());
        }
        
        public CheckState GetCheckState() => checkState;

        public void SetCheckState(CheckState value) => checkState = value;

        public string GetDisplayName() => displayName;

        private void SetDisplayName(string value) => displayName = value;

        public string Type { get; private set; }

        public int GetImageIndex() => imageIndex;

        private void SetImageIndex(int value) => imageIndex = value;

        public ICollection<ObjectTypeNode> GetChildren() => children;

        private void SetChildren(ICollection<ObjectTypeNode> value) => children = value;
    }
}
