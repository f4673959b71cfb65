/*
 * View model for editing a code analysis profile. It builds the rules tree and derives a "select
 * all" check state by counting how many root groups are enabled, disabled or indeterminate. It
 * updates those counts from root change events, and setting SelectAllState pushes the value down
 * to every root group.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Devart.ComponentModel;
using Devart.SytaTor.CodeAnalysis.OptionsProfileDialog.ViewModel.Data;
using Devart.SytaTor.UI.OptionsProfileDialog.ViewModel;

namespace Devart.SytaTor.CodeAnalysis.OptionsProfileDialog.ViewModel {
    public class EditCodeAnalysisProfileViewModel : EditProfileViewModel {
        public EditCodeAnalysisProfileViewModel(ProfilesViewModel profilesModel, EditableProfile profile, bool isActive, bool isReadOnly) : base(profilesModel, profile, isActive, isReadOnly) {
            this.RulesTreeModel = new RulesTreeModel(GetProfile<CodeAnalysisProfile>());
            foreach (GroupNode root in RulesTreeModel.Roots) {
                root.PropertyChanged += OnNodePropertyChanged;
                // Seeds the counters from each root's state when the view model is created; after
                // that they are kept current by OnNodePropertyChanged.
                RulesTreeModel.ToggleEnabled(root.Enabled, 1, ref this.enabled, ref this.disabled, ref this.indeterminate);
            }
        }

        public RulesTreeModel RulesTreeModel { get; }
        int enabled, disabled, indeterminate;
        public CheckState SelectAllState {
            // Indeterminate when roots disagree or any root is itself mixed; Checked when all
            // roots are enabled; otherwise Unchecked, which also covers a tree with no roots.
            get => (enabled > 0 && disabled > 0) || indeterminate > 0 ? CheckState.Indeterminate :
                enabled > 0 ? CheckState.Checked : CheckState.Unchecked;
            set {
                // Indeterminate can't be set from outside, only derived from the roots.
                if(SelectAllState != value && value != CheckState.Indeterminate) {
                    RulesTreeModel.BeginUpdate();
                    try {
                        enabled = value == CheckState.Checked ? RulesTreeModel.Roots.Length : 0;
                        disabled = value == CheckState.Unchecked ? RulesTreeModel.Roots.Length : 0;
                        indeterminate = 0;
                        foreach(GroupNode root in RulesTreeModel.Roots) {
                            // The handler is detached so the root's own Enabled event doesn't move
                            // it between buckets a second time after the reset.
                            root.PropertyChanged -= OnNodePropertyChanged;
                            root.Enabled = value == CheckState.Checked;
                            root.PropertyChanged += OnNodePropertyChanged;
                        }
                        RaisePropertyChanged(new PropertyChangedEventArgs(nameof(SelectAllState)));
                    } finally {
                        RulesTreeModel.EndUpdate();
                    }
                }
            }
        }
        protected override string Feature => CodeAnalysisSR.EditRuleProfileDialog_CaptionFeatureName;
        void OnNodePropertyChanged(object sender, PropertyChangedEventArgs e) {
            // Only Enabled matters here; Category changes on roots are ignored.
            if(e.PropertyName == nameof(RulesTreeNode.Enabled)) {
                var args = (PropertyValueChangedEventArgs<bool?>)e;
                CheckState oldState = SelectAllState;
                // Moves the root from its old bucket to its new one, e.g. with 2 enabled roots,
                // one turning null makes the state Indeterminate.
                RulesTreeModel.ToggleEnabled(args.OldValue, -1, ref this.enabled, ref this.disabled, ref this.indeterminate);
                RulesTreeModel.ToggleEnabled(args.NewValue, 1, ref this.enabled, ref this.disabled, ref this.indeterminate);
                if(oldState != SelectAllState) RaisePropertyChanged(new PropertyChangedEventArgs(nameof(SelectAllState)));
            }
        }

    }
}
