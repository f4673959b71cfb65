using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace Devart.Shell.Wizards
{
	/// <summary>
	/// A wizard: the pages a derived wizard registers, shown one after another in the wizard's window, then its work
	/// (DoExecuteInternal). A page is shown only when CanShowPage lets it; the user leaves a page forward only when it is
	/// valid (IsPageValid), and the work starts only when the whole wizard is (IsWizardValid). A validation that throws a
	/// MessageException shows its message; an OperationCanceledException keeps the user where he is. Execute returns the
	/// result: Cancel when the window closed before the work ran. A registered ProgressPage is shown while the work runs
	/// and a FinishPage, with the result, when it is over; they are not pages the user steps through (Finish on the finish
	/// page, where the wizard's steps offer it there, closes the window). The wizard's settings
	/// are its properties, set by name.
	/// </summary>
	public abstract class Wizard : IWizard, IDisposable
	{
		private sealed class PageInfo
		{
			public Type PageType;
			public string Id;
			public string Caption;
			public string Description;
			public string HelpKeyword;
			public WizardPage Page;
		}

		private readonly List<PageInfo> pages = new List<PageInfo>();
		private readonly Stack<PageInfo> history = new Stack<PageInfo>();
		private PageInfo current;
		private bool pagesRegistered;
		private WizardForm form;
		private bool windowClosing;
		private bool workRan;
		private WizardButtons disabledButtons;

		/// <summary>
		/// The text of the button that starts the work.
		/// </summary>
		protected string actionText = "Finish";

		protected WizardResult wizardResult = new WizardResult();

		public string Name { get; set; }

		public string Caption { get; set; }

		protected virtual string WizardCaption
		{
			get { return Caption; }
		}

		public int? HeaderImageId { get; set; }

		/// <summary>
		/// Added to the window's size, which is otherwise the size of its largest page.
		/// </summary>
		public Point MinimalSizeCorrection { get; set; }

		public virtual bool Sizable
		{
			get { return false; }
		}

		/// <summary>
		/// Whether the window lists the pages for the user to jump between.
		/// </summary>
		public virtual bool IsNavigationSupported
		{
			get { return false; }
		}

		/// <summary>
		/// An asynchronous wizard's work ends when it calls OnExecutionDone; a synchronous one's when DoExecuteInternal
		/// returns.
		/// </summary>
		protected virtual bool IsAsynchronous
		{
			get { return false; }
		}

		/// <summary>
		/// Whether the list of pages is on (a wizard that supports navigation turns it off while it cannot jump).
		/// </summary>
		public bool NavigationPanelEnabled { get; set; } = true;

		/// <summary>
		/// Whether the user may jump to a page of the list.
		/// </summary>
		protected virtual bool AllowNavigation
		{
			get { return IsNavigationSupported && NavigationPanelEnabled; }
		}

		/// <summary>
		/// Skips the pages: the work starts as soon as the window opens.
		/// </summary>
		public bool ImmediateExecution { get; set; }

		public bool ExecutionStarted { get; private set; }

		public bool Aborted { get; private set; }

		public bool IsModal { get; private set; }

		public bool Modified { get; private set; }

		public IWin32Window Window
		{
			get { return form; }
		}

		public WizardPage CurrentPage
		{
			get { return current?.Page; }
		}

		public string CurrentPageId
		{
			get { return current?.Id; }
		}

		public string ActionText
		{
			get { return actionText; }
		}

		public WizardResult Result
		{
			get { return wizardResult; }
		}

		/// <summary>
		/// The ids of the registered pages, in their order.
		/// </summary>
		public IEnumerable<string> PageIds
		{
			get
			{
				EnsurePages();
				return pages.Select(p => p.Id);
			}
		}

		public event EventHandler<WizardExecutionDoneEventArgs> ExecutionDone;

		public void SetModified()
		{
			Modified = true;
		}

		protected virtual void RegisterPages()
		{
		}

		protected void RegisterPage(Type pageType, string id, string caption, string description, string helpKeyword)
		{
			pages.Add(new PageInfo { PageType = pageType, Id = id, Caption = caption, Description = description, HelpKeyword = helpKeyword });
		}

		protected virtual bool CanShowPage(bool forward, string currentPageId, string candidateId)
		{
			return true;
		}

		protected virtual bool IsPageValid(string pageId)
		{
			return CurrentPage == null || CurrentPage.CanLeave;
		}

		protected virtual bool IsWizardValid()
		{
			return true;
		}

		protected virtual UISequenceSteps GetUISequenceStep(string pageId)
		{
			return UISequenceSteps.None;
		}

		protected virtual bool PreExecute()
		{
			return true;
		}

		protected virtual void DoExecuteInternal()
		{
		}

		protected virtual void AfterWork(bool result)
		{
		}

		protected virtual void ButtonsChanged()
		{
		}

		/// <summary>
		/// The wizard or a page turned the buttons on or off (SetButtonsState); a wizard may turn others with them.
		/// </summary>
		protected virtual void ButtonsChanged(WizardButtons buttons, bool enabled)
		{
		}

		/// <summary>
		/// The text of a button the wizard names itself; null leaves the button out.
		/// </summary>
		protected virtual string GetButtonText(WizardButtons wizardButton)
		{
			return null;
		}

		protected virtual string GetButtonHint(WizardButtons wizardButton)
		{
			return null;
		}

		/// <summary>
		/// Runs when the user presses a button the wizard names itself.
		/// </summary>
		protected virtual void OnButtonClick(WizardButtons wizardButton)
		{
		}

		protected virtual WizardForm CreateWizardForm()
		{
			return new WizardForm();
		}

		/// <summary>
		/// Creates a page with the wizard as its owner.
		/// </summary>
		protected virtual WizardPage CreatePage(Type pageType)
		{
			ConstructorInfo withOwner = pageType.GetConstructors(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
				.FirstOrDefault(c => c.GetParameters().Length == 1 && c.GetParameters()[0].ParameterType.IsAssignableFrom(GetType()));
			return withOwner != null ? (WizardPage)withOwner.Invoke(new object[] { this }) : (WizardPage)Activator.CreateInstance(pageType, true);
		}

		/// <summary>
		/// Stops the wizard: before the work, the window closes with the Cancel state (after a failed work, with its
		/// state); during the work, the work is marked cancelled by the user and ends as it can.
		/// </summary>
		public virtual void Abort()
		{
			Aborted = true;
			if (ExecutionStarted)
			{
				wizardResult.State |= WizardResultState.UserCanceled;
				return;
			}
			if (!workRan)
				wizardResult.State = WizardResultState.Cancel;
			CloseWindow(DialogResult.Cancel);
		}

		/// <summary>
		/// The user closes the window (closing) or cancels; a wizard may ask first and not call the base.
		/// </summary>
		protected virtual void Abort(bool closing)
		{
			Abort();
		}

		/// <summary>
		/// The wizard's own abort path, as the Cancel button and the window's close box take it.
		/// </summary>
		public void Close()
		{
			Abort(true);
		}

		/// <summary>
		/// Makes the wizard ready to run its work once more.
		/// </summary>
		public virtual void ExecuteAgain()
		{
			Aborted = false;
			ExecutionStarted = false;
		}

		/// <summary>
		/// The pages to show may have changed: the buttons are worked out again.
		/// </summary>
		public void ChangeSequence()
		{
			UpdateButtons();
		}

		public void UpdateButtons()
		{
			form?.UpdateButtons();
			ButtonsChanged();
		}

		/// <summary>
		/// Turns the buttons off (state false) or lets them be on again when the wizard's state allows (true).
		/// </summary>
		public void SetButtonsState(WizardButtons buttons, bool state)
		{
			WizardButtons disabled = state ? disabledButtons & ~buttons : disabledButtons | buttons;
			if (disabled == disabledButtons)
				return;
			disabledButtons = disabled;
			ButtonsChanged(buttons, state);
			UpdateButtons();
		}

		/// <summary>
		/// Whether SetButtonsState has left the button on.
		/// </summary>
		public bool IsButtonEnabled(WizardButtons button)
		{
			return (disabledButtons & button) == 0;
		}

		public bool CanGoBack
		{
			get { return !ExecutionStarted && history.Count > 0 && IsButtonEnabled(WizardButtons.Back); }
		}

		public bool CanGoNext
		{
			get { return !ExecutionStarted && IsButtonEnabled(WizardButtons.Next) && !(CurrentPage is FinishPage) && (CurrentPage == null || CurrentPage.CanLeave) && FindNext() != null; }
		}

		public bool CanFinish
		{
			get
			{
				if (ExecutionStarted || !IsButtonEnabled(WizardButtons.Finish) || CurrentPage is ProgressPage || (CurrentPage != null && !CurrentPage.CanLeave))
					return false;
				UISequenceSteps step = current == null ? UISequenceSteps.None : GetUISequenceStep(current.Id);
				if (CurrentPage is FinishPage)
					return (step & UISequenceSteps.Finish) != 0;
				return (step & (UISequenceSteps.Finish | UISequenceSteps.AllowFinish)) != 0 || (step & UISequenceSteps.Required) == 0 || FindNext() == null;
			}
		}

		/// <summary>
		/// Leaves the current page for the next one the wizard lets show; false when the page is not valid or no page
		/// follows.
		/// </summary>
		public bool Next()
		{
			PageInfo next = FindNext();
			if (next == null || !LeaveCurrentPage())
				return false;
			if (current != null)
				history.Push(current);
			ShowPage(next);
			return true;
		}

		public bool Back()
		{
			if (!CanGoBack)
				return false;
			current?.Page?.SaveState();
			ShowPage(history.Pop());
			return true;
		}

		/// <summary>
		/// Starts the work when the current page and the wizard are valid; false when they are not or the wizard declined.
		/// </summary>
		public bool Finish()
		{
			if (CurrentPage is FinishPage && CanFinish)
			{
				CloseWindow(DialogResult.OK);
				return true;
			}
			if (ExecutionStarted || !LeaveCurrentPage() || !Validate(IsWizardValid) || !PreExecute())
				return false;
			ExecutionStarted = true;
			workRan = true;
			Aborted = false;
			wizardResult.State = WizardResultState.Success;
			PageInfo progress = pages.FirstOrDefault(p => typeof(ProgressPage).IsAssignableFrom(p.PageType));
			if (progress != null && progress != current)
			{
				if (current != null)
					history.Push(current);
				ShowPage(progress);
			}
			UpdateButtons();
			try
			{
				DoExecuteInternal();
			}
			catch (Exception exception)
			{
				wizardResult.State |= WizardResultState.Error;
				wizardResult.Summary = exception.Message;
				OnExecutionDone(new WizardExecutionDoneEventArgs(exception, false));
				return true;
			}
			if (!IsAsynchronous)
				OnExecutionDone(new WizardExecutionDoneEventArgs(null, !Aborted));
			return true;
		}

		/// <summary>
		/// The work ended: AfterWork runs; a wizard with a finish page shows it with the result, another closes its
		/// window on success, and shows an error and stays.
		/// </summary>
		protected void OnExecutionDone(WizardExecutionDoneEventArgs e)
		{
			ExecutionStarted = false;
			AfterWork(e.Success);
			ExecutionDone?.Invoke(this, e);
			PageInfo finish = pages.FirstOrDefault(p => typeof(FinishPage).IsAssignableFrom(p.PageType));
			if (finish != null && form != null)
			{
				history.Clear();
				ShowPage(finish);
			}
			else if (e.Error != null)
			{
				ShowError(e.Error.Message);
				UpdateButtons();
			}
			else if (e.Success || Aborted)
			{
				CloseWindow(e.Success ? DialogResult.OK : DialogResult.Cancel);
			}
			else
			{
				UpdateButtons();
			}
		}

		/// <summary>
		/// Shows the wizard's window with its first page and returns when the window closes.
		/// </summary>
		public WizardResult Execute()
		{
			EnsurePages();
			wizardResult.State = WizardResultState.Cancel;
			workRan = false;
			history.Clear();
			current = null;
			form = CreateWizardForm();
			try
			{
				form.Attach(this);
				PageInfo first = pages.FirstOrDefault(p => !typeof(ProgressPage).IsAssignableFrom(p.PageType) && !typeof(FinishPage).IsAssignableFrom(p.PageType) && CanShowPage(true, null, p.Id));
				if (first != null)
					ShowPage(first);
				if (ImmediateExecution)
					form.Shown += (sender, e) => Finish();
				IsModal = true;
				form.ShowDialog();
			}
			finally
			{
				IsModal = false;
				form.Dispose();
				form = null;
			}
			return wizardResult;
		}

		#region Form side

		internal string Title
		{
			get { return WizardCaption; }
		}

		internal string ButtonText(WizardButtons button)
		{
			return GetButtonText(button);
		}

		internal string ButtonHint(WizardButtons button)
		{
			return GetButtonHint(button);
		}

		internal void ButtonClick(WizardButtons button)
		{
			OnButtonClick(button);
		}

		/// <summary>
		/// The window is closing by the user: false when the wizard declined to stop.
		/// </summary>
		internal bool RequestClose()
		{
			if (Aborted || (!ExecutionStarted && wizardResult.State != WizardResultState.Cancel))
				return true;
			windowClosing = true;
			try
			{
				Abort(true);
			}
			finally
			{
				windowClosing = false;
			}
			return Aborted;
		}

		#endregion

		#region IPropertyProvider

		public virtual bool IsPropertySupported(string name)
		{
			return FindProperty(name) != null;
		}

		public virtual object GetProperty(string name)
		{
			PropertyInfo property = FindProperty(name);
			return property != null && property.CanRead ? property.GetValue(this, null) : null;
		}

		public virtual void SetProperty(string name, object value)
		{
			PropertyInfo property = FindProperty(name);
			if (property == null || !property.CanWrite)
				throw new ArgumentException(string.Format("The wizard {0} has no settable property {1}.", GetType().Name, name), nameof(name));
			property.SetValue(this, value, null);
		}

		private PropertyInfo FindProperty(string name)
		{
			for (Type type = GetType(); type != null; type = type.BaseType)
			{
				PropertyInfo property = type.GetProperty(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
				if (property != null && property.GetIndexParameters().Length == 0 && property.GetCustomAttribute<DynamicPropertyExcludesAttribute>()?.Mode != ExcludeMode.ExcludeAll)
					return property;
			}
			return null;
		}

		#endregion

		private void EnsurePages()
		{
			if (pagesRegistered)
				return;
			pagesRegistered = true;
			RegisterPages();
		}

		/// <summary>
		/// The pages are made anew the next time they are shown (what they show has changed); the page shown stays.
		/// </summary>
		/// <summary>
		/// The registered page of that id, made now when it has not been shown yet; null when no page has the id.
		/// </summary>
		protected WizardPage GetPage(string pageId)
		{
			EnsurePages();
			PageInfo info = pages.FirstOrDefault(p => p.Id == pageId);
			if (info == null)
				return null;
			if (info.Page == null)
			{
				info.Page = CreatePage(info.PageType);
				info.Page.PageId = info.Id;
				info.Page.Caption = info.Caption;
				info.Page.Description = info.Description;
				info.Page.HelpKeyword = info.HelpKeyword;
			}
			return info.Page;
		}

		protected void ForcePagesReload(params string[] pageIds)
		{
			foreach (PageInfo info in pages.Where(p => pageIds.Contains(p.Id) && p != current && p.Page != null))
			{
				info.Page.Dispose();
				info.Page = null;
			}
		}

		private PageInfo FindNext()
		{
			int index = current == null ? -1 : pages.IndexOf(current);
			return pages.Skip(index + 1).FirstOrDefault(p => !typeof(ProgressPage).IsAssignableFrom(p.PageType) && !typeof(FinishPage).IsAssignableFrom(p.PageType) && CanShowPage(true, current?.Id, p.Id));
		}

		private bool LeaveCurrentPage()
		{
			if (current == null)
				return true;
			// A page that refuses its state (a MessageException from SaveState) keeps the wizard on it, as an invalid page does.
			if (!Validate(() =>
			{
				current.Page?.SaveState();
				return IsPageValid(current.Id);
			}))
				return false;
			return Validate(() =>
			{
				current.Page?.BeforeLeavePageAsync(CancellationToken.None).GetAwaiter().GetResult();
				return true;
			});
		}

		private bool Validate(Func<bool> check)
		{
			try
			{
				return check();
			}
			catch (OperationCanceledException)
			{
				return false;
			}
			catch (MessageException exception)
			{
				ShowError(exception.Message);
				return false;
			}
		}

		private void ShowError(string message)
		{
			IMessageService messages = ServiceManager.TryGetService<IMessageService>();
			if (messages != null)
				messages.ShowError(form, message);
			else
				wizardResult.Description = message;
		}

		private void ShowPage(PageInfo info)
		{
			if (info.Page == null)
			{
				info.Page = CreatePage(info.PageType);
				info.Page.PageId = info.Id;
				info.Page.Caption = info.Caption;
				info.Page.Description = info.Description;
				info.Page.HelpKeyword = info.HelpKeyword;
			}
			current = info;
			info.Page.LoadState();
			form?.ShowPage(info.Page);
			UpdateButtons();
		}

		private void CloseWindow(DialogResult result)
		{
			if (form != null && !windowClosing && !form.IsDisposed && form.Visible)
			{
				form.DialogResult = result;
				form.Close();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (!disposing)
				return;
			foreach (PageInfo info in pages)
			{
				info.Page?.Dispose();
				info.Page = null;
			}
		}

		/// <summary>
		/// Raised as the work goes on (from the work's thread).
		/// </summary>
		public event EventHandler<WizardProgressEventArgs> Progress;

		/// <summary>
		/// Tells how far the work is: the progress page shows it (on the window's thread), then Progress is raised.
		/// </summary>
		protected virtual void OnProgress(WizardProgressEventArgs e)
		{
			ProgressPage page = CurrentPage as ProgressPage;
			if (page != null && !page.IsDisposed)
			{
				if (page.InvokeRequired)
					page.BeginInvoke((Action)(() => page.ReportProgress(e.Percent, e.Step)));
				else
					page.ReportProgress(e.Percent, e.Step);
			}
			Progress?.Invoke(this, e);
		}

		public UISequenceSteps Steps
		{
			get { return CurrentPage == null ? UISequenceSteps.None : GetUISequenceStep(CurrentPageId); }
		}
	}
}
