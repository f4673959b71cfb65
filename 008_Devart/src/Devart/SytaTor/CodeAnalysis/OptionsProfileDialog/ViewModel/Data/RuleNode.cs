/*
 * Leaf node that reads and writes Enabled and Category straight through to the wrapped rule's
 * Enabled and Status, raising a typed old/new change event that GroupNode uses to update its
 * counters.
 */
using Devart.ComponentModel;
using Devart.SytaTor.CodeAnalysis.OptionsProfileDialog.ViewModel.Data;
using Devart.Shell;

namespace Devart.SytaTor.CodeAnalysis.OptionsProfileDialog.ViewModel.Data {
    public class RuleNode : RulesTreeNode {
        readonly CodeAnalysisRule rule;
        public RuleNode(CodeAnalysisRule rule) {
            this.rule = rule;
        }
        public override bool? Enabled {
            get => rule.Enabled;
            set {
                // Arguments are evaluated left to right, so the old value is read before the
                // assignment expression stores and yields the new one.
                if(rule.Enabled != value && value.HasValue)
                    RaisePropertyChanged(new PropertyValueChangedEventArgs<bool?>(nameof(Enabled), rule.Enabled, rule.Enabled = value.Value));
            }
        }
        public override ErrorCategory? Category {
            get => rule.Status;
            set {
                // Null and unchanged values are ignored, so no event fires for them.
                if(rule.Status != value && value.HasValue)
                    RaisePropertyChanged(new PropertyValueChangedEventArgs<ErrorCategory?>(nameof(Category), rule.Status, rule.Status = value.Value));
            }
        }
        public override string DisplayName => rule.Name;
        public override string Description => rule.Description;
        public override string HelpLink => rule.HelpLink;
    }
}
