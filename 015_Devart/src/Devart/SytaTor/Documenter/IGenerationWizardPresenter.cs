/*
 * Presenter contract for a wizard: it supplies a header image and page list, handles page creation
 * and validation, decides which pages can show or execute, runs the work asynchronously with
 * progress, and opens a folder or file.
 */
using System.Drawing;
using System.Threading.Tasks;
using Devart.SytaTor.Documenter.Interfaces;
using Devart.SytaTor.Repository;
using Devart.Shell.Wizards;

namespace Devart.SytaTor.Documenter
{
    public interface IGenerationWizardPresenter
    {
        Bitmap GetHeaderImage ();
        WizardPageInfo[] GetPagesInfo();
        void OnCreate(WizardPage page);
        bool OnValidate(WizardPage page);
        bool CanExecute(string pageId);
        bool IsBeforeExecute(string pageId);
        bool CanShowPage(string currentPageId, string candidateId);
		Task ExecuteAsync (IProgress progress);
		void OpenFolder();
		void OpenFile();
    }
}
