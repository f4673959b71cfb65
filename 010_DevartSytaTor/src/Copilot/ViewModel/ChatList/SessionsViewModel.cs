/*
 * Backs the chat list: it exposes the sessions held by the shared CopilotModel and lets the user
 * delete, rename or reopen the selected one. Each action does nothing when SelectedSession is
 * null.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Devart.ComponentModel;
using Devart.SytaTor.Copilot.Data;
using Devart.Shell;
using DevExpress.Mvvm;
using DevExpress.Mvvm.POCO;

namespace Devart.SytaTor.Copilot.ViewModel.ChatList
{
    public class SessionsViewModel
    {
        readonly IIocContainer _container;
        readonly CopilotModel _copilotModel;
        bool _isLoading;
        CopilotSessionModel _selectedSession;

        public SessionsViewModel(IIocContainer container)
        {
            _container = Argument.VerifyNotNull(container, nameof(container));
            _copilotModel = container.Resolve<CopilotModel>();
        }

        /// <summary>
        /// Returns the model's collection directly, so the view reads its current contents whenever
        /// Sessions is raised.
        /// </summary>
        internal IEnumerable<CopilotSessionModel> Sessions
        {
            get
            {
                return _copilotModel.Sessions;
            }
        }

        public virtual bool IsLoading
        {
            get { return _isLoading; }
            set { _isLoading = value; }
        }

        /// <summary>
        /// Not virtual, so setting it raises no notice by itself; DeleteSession raises one
        /// explicitly.
        /// </summary>
        public CopilotSessionModel SelectedSession
        {
            get { return _selectedSession; }
            set { _selectedSession = value; }
        }

        public void DeleteSession()
        {
            // Deletion happens only after the user confirms a question that names the selected
            // chat.
            if (SelectedSession != null && ServiceManager.Messages.AskQuestion(ServiceManager.MainWindow, string.Format(CopilotSR.SessionsListViewDeleteChatQuestion, SelectedSession.Name)))
            {
                _copilotModel.DeleteSession(SelectedSession.Id);
                SelectedSession = null;

                this.RaisePropertyChanged(vm => vm.Sessions);
                this.RaisePropertyChanged(vm => vm.SelectedSession);
            }
        }

        public async Task ActivateSessionAsync()
        {
            if (SelectedSession != null)
            {
                // IsLoading is virtual, so the view sees it change; the finally block clears it
                // even when activation throws.
                IsLoading = true;
                try
                {
                    await _copilotModel.SetActiveSessionAsync(SelectedSession);
                }
                finally
                {
                    IsLoading = false;
                }
            }
        }

        public void EditSessionName(string newName)
        {
            if (SelectedSession != null)
            {
                // The name is assigned as given, with no check for empty or duplicate names.
                SelectedSession.Name = newName;
            }
        }
    }
}
