/*
 * Builds the dialog's two-level tree from a profile, with one GroupNode per rule group and a
 * RuleNode under it for each rule. It also holds the shared counter helpers used by groups and the
 * view model.
 */
using System.Collections.Generic;
using System.Linq;
using Devart.ComponentModel.Data;
using Devart.Shell;
using Devart.Shell.Common.OptionGroup;

namespace Devart.SytaTor.CodeAnalysis.OptionsProfileDialog.ViewModel.Data {
    public class RulesTreeModel : TreeDataModel<RulesTreeNode> {
        readonly GroupNode[] roots;
        public RulesTreeModel(CodeAnalysisProfile profile) {
            var groups = new Dictionary<CodeAnalysisRuleGroup, GroupNode>();
            // Only rules whose option info is Browsable are included; a group node is created and
            // added when the first rule of its group appears.
            foreach(var rule in profile.GetRules((rule, optionInfo) => optionInfo.Browsable)) {
                if(!groups.TryGetValue(rule.Group, out var group)) {
                    groups.Add(rule.Group, group = new GroupNode(this, rule.Group));
                    Add(group);
                }
                this.Add(group, new RuleNode(rule));
            }
            this.roots = groups.Values.ToArray();
        }
        public GroupNode[] Roots => roots;
        /// <summary>
        /// Adds delta (1 or -1) to the bucket matching state, with null going to the indeterminate
        /// bucket.
        /// </summary>
        public static void ToggleEnabled(bool? state, int delta, ref int enabled, ref int disabled, ref int indeterminate) {
            if(state.HasValue) {
                if(state.Value) enabled += delta;
                else disabled += delta;
            } else indeterminate += delta;
        }
        public static void ToggleCategory(ErrorCategory? category, int delta, ref int error, ref int warning, ref int info, ref int mixed) {
            if(category.HasValue) {
                switch(category.Value) {
                    case ErrorCategory.Error: error += delta; return;
                    case ErrorCategory.Warning: warning += delta; return;
                    case ErrorCategory.Info: info += delta; return;
                }
            }
            // Null or any category other than Error, Warning and Info lands in the mixed bucket.
            mixed += delta;
        }
    }
}
