using System.Linq;
using System.Windows.Forms;
using Devart.Shell;
using Devart.Shell.Core.Interfaces.Services.Command;

namespace Devart.SytaTor.Shell
{
	/// <summary>
	/// The studio's find and replace: Find and Replace show the Find and Replace window, Find Next finds the pattern
	/// again, Find Next Selected finds the text selected in the searchable control. The searchable control is the
	/// outermost ISearchable among the focused control of the active form and its parents (a document's view that hands
	/// the search to its parts, as the data comparison does, before the part), else the one a document's view hands the
	/// search to (ITextSearchProvider); where the active form is no document's and has none (the Find and Replace window
	/// itself), the one of the document that was active when Find was chosen. A document that offers no search has none.
	/// </summary>
	public class FindReplaceController : IFindReplaceController, IFindReplaceParameters
	{
		private ISearchable findTarget;
		private ISearchable lastTarget;
		private string lastPattern;
		private FindReplaceOptions lastOptions;

		public string Pattern { get; set; }

		public FindReplaceOptions Options { get; set; }

		public string ReplaceWith { get; set; }

		public static void RegisterCommandHandlers(ICommandHandlerRegistrator commandTarget)
		{
			commandTarget.RegisterCommandHandlers("Find", "Standard", OnShowFindReplace, OnStatus);
			commandTarget.RegisterCommandHandlers("Replace", "Standard", OnShowFindReplace, OnStatus);
			commandTarget.RegisterCommandHandlers("FindNext", "Standard", OnFindNext, OnSearchStatus);
			commandTarget.RegisterCommandHandlers("FindNextSelected", "Standard", OnFindNextSelected, OnSearchStatus);
		}

		/// <summary>
		/// Remembers the searchable control the user works in, else the active document's (none where it offers none),
		/// for the window to search, and follows the document window activated since.
		/// </summary>
		public void ShowFindReplace()
		{
			findTarget = FindTarget(Form.ActiveForm) ?? FindTarget(ServiceManager.Documents?.ActiveDocument?.Window as Control);
			ServiceManager.Windows.WindowActivated -= OnWindowActivated;
			ServiceManager.Windows.WindowActivated += OnWindowActivated;
			ServiceManager.Windows.FindToolWindow(ShellToolWindows.FindReplace)?.Show();
		}

		/// <summary>
		/// A document window activated since is the one the window searches (none where it offers none).
		/// </summary>
		private void OnWindowActivated(IWindow window)
		{
			if (window is IDocumentWindow)
				findTarget = FindTarget(window as Control);
		}

		/// <summary>
		/// Finds the pattern in the target: the search of the last time goes on from its last match (FindNext, through
		/// the target's parts as the data comparison's), another one starts (Find).
		/// </summary>
		public bool FindNext()
		{
			ISearchable target = Target;
			if (target == null || string.IsNullOrEmpty(Pattern))
				return false;
			bool next = target == lastTarget && Pattern == lastPattern && Options == lastOptions;
			lastTarget = target;
			lastPattern = Pattern;
			lastOptions = Options;
			return next ? target.FindNext() : target.Find(this);
		}

		public bool FindAll(ISearchResultSet results)
		{
			ISearchable target = Target;
			return target != null && !string.IsNullOrEmpty(Pattern) && target.FindAll(this, results);
		}

		public ISearchable Target
		{
			get
			{
				Form active = Form.ActiveForm;
				Control remembered = findTarget as Control;
				return FindTarget(active) ?? (active is IDocumentWindow || remembered == null || remembered.IsDisposed ? null : findTarget);
			}
		}

		/// <summary>
		/// The outermost ISearchable among the window's focused control and its parents, else the one a document window's
		/// view hands the search to; null with none.
		/// </summary>
		private static ISearchable FindTarget(Control window)
		{
			Control control = window;
			while (control is ContainerControl container && container.ActiveControl != null)
				control = container.ActiveControl;
			ISearchable target = null;
			for (; control != null; control = control.Parent)
				target = control as ISearchable ?? target;
			return target ?? ViewTarget(window as IDocumentWindow);
		}

		/// <summary>
		/// The view's search target when it is searchable, else the first of its next targets that is (a schema
		/// comparison's grid after its text panes).
		/// </summary>
		private static ISearchable ViewTarget(IDocumentWindow window)
		{
			ITextSearchProvider view = ((Control)window)?.Controls.OfType<ITextSearchProvider>().FirstOrDefault();
			ITextSearchProvider target = view?.SearchTarget;
			for (int i = 0; view != null && !(target is ISearchable) && i < view.ItemCount; i++)
				target = view.NextTarget;
			return target as ISearchable;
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
			controller.Pattern = controller.Target?.CurrentText;
			controller.FindNext();
		}

		private static void OnStatus(ICommand command, ref CommandStatus status, object parameter)
		{
			command.Enabled = true;
		}

		private static void OnSearchStatus(ICommand command, ref CommandStatus status, object parameter)
		{
			command.Enabled = Controller.Target != null;
		}
	}
}
