/*
 * Abstract contract shared by group and rule nodes: tri-state Enabled and Category plus display
 * text, used by the tree and the view model.
 */
using Devart.ComponentModel.Data;
using Devart.Shell;

namespace Devart.SytaTor.CodeAnalysis.OptionsProfileDialog.ViewModel.Data {
    public abstract class RulesTreeNode : TreeModelObject<RulesTreeNode> {
        protected RulesTreeNode() : base(false) { }
        public abstract bool? Enabled { get; set; }
        public abstract ErrorCategory? Category { get; set; }
        public abstract string DisplayName { get; }
        public abstract string Description { get; }
        public abstract string HelpLink { get; }
    }
}
