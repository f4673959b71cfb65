/*
 * Tree node for one rule group that keeps counters of how many child rules are in each Enabled and
 * Category state and derives a tri-state value from them. Counters change on three paths:
 * OnChildAdded and OnChildRemoved add or subtract a child's current state, OnNodePropertyChanged
 * moves one child from its old bucket to its new one, and the setters reset every counter at once
 * and push the value down to all children. Every path raises a typed old/new change event only
 * when the derived value actually changes, so parents such as the dialog view model can keep their
 * own counters the same way.
 */
using System.ComponentModel;
using Devart.ComponentModel;
using Devart.SytaTor.CodeAnalysis.OptionsProfileDialog.ViewModel.Data;
using Devart.Shell;

namespace Devart.SytaTor.CodeAnalysis.OptionsProfileDialog.ViewModel.Data {
    public class GroupNode : RulesTreeNode {
        readonly RulesTreeModel tree;
        readonly CodeAnalysisRuleGroup group;
        public GroupNode(RulesTreeModel model, CodeAnalysisRuleGroup group) {
            this.tree = model;
            this.group = group;
        }
        /// <summary>
        /// Counts of children whose Enabled is true, false or null; they must always match the
        /// children's current states.
        /// </summary>
        int enabled = 0, disabled = 0, enabledIndeterminate = 0;
        public override bool? Enabled {
            // True only if at least one child is enabled and none are disabled or indeterminate;
            // false when no child is enabled or indeterminate, which includes an empty group; null
            // for any mix, e.g. 3 enabled and 1 disabled.
            get => (enabled == 0 || disabled == 0) && enabledIndeterminate == 0 ? (enabled > 0 ? (bool?)true : (bool?)false) : null;
            set {
                var oldValue = Enabled;
                // Null is ignored, so a group can't be forced into the indeterminate state from
                // outside.
                if(oldValue != value && value.HasValue) {
                    // BeginUpdate/EndUpdate wrap the batch of child changes, and the finally block
                    // makes sure EndUpdate runs even if a child setter throws.
                    tree.BeginUpdate();
                    try {
                        // Counters are reset directly to the final state, as if every child
                        // already holds the new value.
                        enabled = value.Value ? Count : 0;
                        disabled = value.Value ? 0 : Count;
                        enabledIndeterminate = 0;
                        foreach(var child in this) {
                            // The handler is detached while the child changes; otherwise its
                            // change event would move the child between buckets again after the
                            // reset and count it twice.
                            child.PropertyChanged -= OnNodePropertyChanged;
                            child.Enabled = value.Value;
                            child.PropertyChanged += OnNodePropertyChanged;
                        }
                        RaisePropertyChanged(new PropertyValueChangedEventArgs<bool?>(nameof(Enabled), oldValue, value));
                    } finally {
                        tree.EndUpdate();
                    }
                }
            }
        }
        /// <summary>
        /// Per-category child counts; catIndeterminate holds children whose Category is null or not
        /// one of the three listed values.
        /// </summary>
        int catError = 0, catWarning = 0, catInfo = 0, catIndeterminate = 0;
        public override ErrorCategory? Category {
            get {
                int total = catError + catWarning + catInfo + catIndeterminate;
                // A category is returned only when every counted child has it; an empty group or
                // any mix, e.g. 2 Error and 1 Info, gives null.
                return catError != 0 && catError == total ? ErrorCategory.Error :
                    catWarning != 0 && catWarning == total ? ErrorCategory.Warning :
                    catInfo != 0 && catInfo == total ? ErrorCategory.Info :
                    null;
            }
            set {
                var oldValue = Category;
                // Same pattern as the Enabled setter: null is ignored, the counters are reset and
                // the children are updated with the handler detached.
                if(oldValue != value && value.HasValue) {
                    tree.BeginUpdate();
                    try {
                        catError = value == ErrorCategory.Error ? Count : 0;
                        catWarning = value == ErrorCategory.Warning ? Count : 0;
                        catInfo = value == ErrorCategory.Info ? Count : 0;
                        catIndeterminate = 0;
                        foreach(var child in this) {
                            child.PropertyChanged -= OnNodePropertyChanged;
                            child.Category = value;
                            child.PropertyChanged += OnNodePropertyChanged;
                        }
                        RaisePropertyChanged(new PropertyValueChangedEventArgs<ErrorCategory?>(nameof(Category), oldValue, value));
                    } finally {
                        tree.EndUpdate();
                    }
                }
            }
        }
        /// <summary>
        /// Maps the group to a resource string; a group other than these five gets null.
        /// </summary>
        public override string DisplayName =>
            group == CodeAnalysisRuleGroup.BestPractice ? CodeAnalysisSR.EditRuleProfileDialog_BestPractice :
            group == CodeAnalysisRuleGroup.Performance ? CodeAnalysisSR.EditRuleProfileDialog_Performance :
            group == CodeAnalysisRuleGroup.Deprecated ? CodeAnalysisSR.EditRuleProfileDialog_Deprecated :
            group == CodeAnalysisRuleGroup.Naming ? CodeAnalysisSR.EditRuleProfileDialog_Naming :
            group == CodeAnalysisRuleGroup.Execution ? CodeAnalysisSR.EditRuleProfileDialog_Execution : (string)null;

        public override string Description =>
            group == CodeAnalysisRuleGroup.BestPractice ? CodeAnalysisSR.EditRuleProfileDialog_BestPracticeDescription :
            group == CodeAnalysisRuleGroup.Performance ? CodeAnalysisSR.EditRuleProfileDialog_PerformanceDescription :
            group == CodeAnalysisRuleGroup.Deprecated ? CodeAnalysisSR.EditRuleProfileDialog_DeprecatedDescription :
            group == CodeAnalysisRuleGroup.Naming ? CodeAnalysisSR.EditRuleProfileDialog_NamingDescription :
            group == CodeAnalysisRuleGroup.Execution ? CodeAnalysisSR.EditRuleProfileDialog_ExecutionDescription : (string)null;

        public override string HelpLink => null;
        /// <summary>
        /// The cast throws if the added child is not a RuleNode, so only rule nodes may be children
        /// of a group.
        /// </summary>
        protected override void OnChildAdded(RulesTreeNode added) {
            var rule = (RuleNode)added;
            var oldEnabled = Enabled;
            // Adds the new child's current state with delta 1; the event fires only if this
            // changes the aggregate, e.g. adding a disabled rule to an all-enabled group turns
            // Enabled from true to null.
            RulesTreeModel.ToggleEnabled(rule.Enabled, 1, ref this.enabled, ref this.disabled, ref this.enabledIndeterminate);
            var newEnabled = Enabled;
            if(oldEnabled != newEnabled) RaisePropertyChanged(new PropertyValueChangedEventArgs<bool?>(nameof(Enabled), oldEnabled, newEnabled));
            var oldCategory = Category;
            RulesTreeModel.ToggleCategory(rule.Category, 1, ref this.catError, ref this.catWarning, ref this.catInfo, ref this.catIndeterminate);
            var newCategory = Category;
            if(oldCategory != newCategory) RaisePropertyChanged(new PropertyValueChangedEventArgs<ErrorCategory?>(nameof(Category), oldCategory, newCategory));
            // Subscribing after counting lets later changes on this child flow through
            // OnNodePropertyChanged.
            rule.PropertyChanged += OnNodePropertyChanged;
        }
        protected override void OnChildRemoved(RulesTreeNode removed) {
            var rule = (RuleNode)removed;
            var oldEnabled = Enabled;
            // Subtracts exactly what OnChildAdded added, assuming the child's state is still the
            // one the counters last recorded.
            RulesTreeModel.ToggleEnabled(rule.Enabled, -1, ref this.enabled, ref this.disabled, ref this.enabledIndeterminate);
            var newEnabled = Enabled;
            if(oldEnabled != newEnabled) RaisePropertyChanged(new PropertyValueChangedEventArgs<bool?>(nameof(Enabled), oldEnabled, newEnabled));
            var oldCategory = Category;
            RulesTreeModel.ToggleCategory(rule.Category, -1, ref this.catError, ref this.catWarning, ref this.catInfo, ref this.catIndeterminate);
            var newCategory = Category;
            if(oldCategory != newCategory) RaisePropertyChanged(new PropertyValueChangedEventArgs<ErrorCategory?>(nameof(Category), oldCategory, newCategory));
            rule.PropertyChanged -= OnNodePropertyChanged;
        }
        /// <summary>
        /// Children must raise PropertyValueChangedEventArgs for these two names, because the casts
        /// below need the old value to remove the child from its previous bucket.
        /// </summary>
        void OnNodePropertyChanged(object sender, PropertyChangedEventArgs e) {
            switch(e.PropertyName) {
                case nameof(Enabled): {
                    var change = (PropertyValueChangedEventArgs<bool?>)e;
                    var oldEnabled = Enabled;
                    // Moves one child between buckets: with 2 enabled and 1 disabled, enabling the
                    // disabled child gives 3 and 0, so Enabled goes from null to true and the
                    // event fires.
                    RulesTreeModel.ToggleEnabled(change.OldValue, -1, ref this.enabled, ref this.disabled, ref this.enabledIndeterminate);
                    RulesTreeModel.ToggleEnabled(change.NewValue, 1, ref this.enabled, ref this.disabled, ref this.enabledIndeterminate);
                    var newEnabled = Enabled;
                    if(oldEnabled != newEnabled) RaisePropertyChanged(new PropertyValueChangedEventArgs<bool?>(nameof(Enabled), oldEnabled, newEnabled));
                }break;
                case nameof(Category): {
                    var change = (PropertyValueChangedEventArgs<ErrorCategory?>)e;
                    var oldCategory = Category;
                    RulesTreeModel.ToggleCategory(change.OldValue, -1, ref this.catError, ref this.catWarning, ref this.catInfo, ref this.catIndeterminate);
                    RulesTreeModel.ToggleCategory(change.NewValue, 1, ref this.catError, ref this.catWarning, ref this.catInfo, ref this.catIndeterminate);
                    var newCategory = Category;
                    if(oldCategory != newCategory) RaisePropertyChanged(new PropertyValueChangedEventArgs<ErrorCategory?>(nameof(Category), oldCategory, newCategory));
                } break;
            }
        }
    }
}
