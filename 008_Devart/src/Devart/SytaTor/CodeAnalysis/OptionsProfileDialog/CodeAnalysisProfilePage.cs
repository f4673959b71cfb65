/*
 * Base options page for code analysis profiles; it appears only when the CodeAnalysis feature is
 * available and uses CodeAnalysisProfilesViewModel as its view model.
 */
using Devart.ComponentModel.MVVM;
using Devart.SytaTor.CodeAnalysis.OptionsProfileDialog.ViewModel;
using Devart.SytaTor.UI.OptionsProfileDialog;
using Devart.Shell;
using Devart.Shell.Metadata;

namespace Devart.SytaTor.CodeAnalysis.OptionsProfileDialog
{
    public abstract class CodeAnalysisProfilePage : ProfileOptionPage
    {
        public CodeAnalysisProfilePage(IIocContainer container)
            : base(container)
        {
        }

        protected override IViewModelInfo GetViewModelInfo()
        {
            return new ViewModelInfo<CodeAnalysisProfilesViewModel>();
        }

        public override bool IsPageAvailable => ServiceManager.Features.IsAvailable("CodeAnalysis");
    }
}
