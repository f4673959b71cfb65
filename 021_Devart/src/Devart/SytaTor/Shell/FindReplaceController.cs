using System.Windows.Forms;
using Devart.Shell;
using Devart.Shell.Core.Interfaces.Services.Command;

namespace Devart.SytaTor.Shell
{
	/// <summary>
	/// The studio's find and replace: Find and Replace show the Find and Replace window, Find Next finds the pattern
	/// again, Find Next Selected finds the text selected in the searchable control. The searchable control is the
	/// focused control of the active form or the nearest of its parents that is an ISearchable.
	/// </summary>
	public class FindReplaceController : IFindReplaceController, IFindReplaceParameters
	{
		public string Pattern { get; set; }

		public FindReplaceOptions Options { get; set; }

		public static void RegisterCommandHandlers(ICommandHandlerRegistrator commandTarget)
		{
			commandTarget.RegisterCommandHandlers("Find", "Standard", OnShowFindReplace, OnStatus);
			commandTarget.RegisterCommandHandlers("Replace", "Standard", OnShowFindReplace, OnStatus);
			commandTarget.RegisterCommandHandlers("FindNext", "Standard", OnFindNext, OnSearchStatus);
			commandTarget.RegisterCommandHandlers("FindNextSelected", "Standard", OnFindNextSelected, OnSearchStatus);
		}

		public void ShowFindReplace()
		{
			ServiceManager.Windows.FindToolWindow(ShellToolWindows.FindReplace)?.Show();
		}

		public bool FindNext()
		{
			ISearchable target = Target;
			return target != null && !string.IsNullOrEmpty(Pattern) && target.Find(this);
		}

		private static ISearchable Target
		{
			get
			{
				Control control = Form.ActiveForm?.ActiveControl;
				while (control != null && !(control is ISearchable))
					control = control.Parent;
				return control as ISearchable;
			}
		}

		private static IFindReplaceController Controller
		{
			get { return ServiceManager.Container.Resolve<IFindReplaceController>(); }
		}

		private static void OnShowFindReplace(ICommand command, ref CommandStatus status, object parameter)
		{
			Controller.ShowFindReplace();
		}

		private static void OnFindNext(ICommand command, ref CommandStatus status, object parameter)
		{
			Controller.FindNext();
		}

		private static void OnFindNextSelected(ICommand command, ref CommandStatus status, object parameter)
		{
			IFindReplaceController controller = Controller;
			controller.Pattern = Target?.CurrentText;
			controller.FindNext();
		}

		private static void OnStatus(ICommand command, ref CommandStatus status, object parameter)
		{
			command.Enabled = true;
		}

		private static void OnSearchStatus(ICommand command, ref CommandStatus status, object parameter)
		{
			command.Enabled = Target != null;
		}
	}
}
