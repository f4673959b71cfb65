/*
 * Profile list view model over the CodeAnalysisProfiles option group; opening a profile for
 * editing creates the code analysis edit dialog and initializes it with an
 * EditCodeAnalysisProfileViewModel.
 */
using Devart.ComponentModel.MVVM;
using Devart.SytaTor.CodeAnalysis.OptionsProfileDialog;
using Devart.SytaTor.CodeAnalysis.OptionsProfileDialog.ViewModel;
using Devart.SytaTor.UI.OptionsProfileDialog;
using Devart.SytaTor.UI.OptionsProfileDialog.ViewModel;
using Devart.SytaTor.Utils.Profiles;
using Devart.Shell;
using Devart.Shell.Metadata;

namespace Devart.SytaTor.CodeAnalysis.OptionsProfileDialog.ViewModel
{
    public class CodeAnalysisProfilesViewModel : ProfilesViewModel
    {
        /// <summary>
        /// The cast throws if the registered group is not a ProfileOptionGroup.
        /// </summary>
        public CodeAnalysisProfilesViewModel() : base((ProfileOptionGroup)ServiceManager.Options.GetOptionGroup("CodeAnalysisProfiles"))
        {
        }

        protected override OptionsProfileEditDialog CreateProfileEditDialog(EditableProfile profile, bool isReadOnly)
        {
            var dialog = new CodeAnalysisProfileEditDialog();
            // Passes this list, the profile, whether the focused profile is also the active one,
            // and the read-only flag; the dialog's DoInitialize reads that flag.
            dialog.Initialize(new ViewModelInfo<EditCodeAnalysisProfileViewModel>(this, profile, ActiveProfile == FocusedProfile, isReadOnly));
            return dialog;
        }
    }
}
