namespace SourceControlOperations
{
	using Devart.ComponentModel.MVVM;
	using Devart.SytaTor.VersionControl;
	using Devart.Shell;
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Linq;
	using System.Threading;
	using System.Threading.Tasks;

	/// <summary>
	/// Lists work items for a commit and keeps their chosen associations in the shared context.
	/// </summary>
	internal class TfsTasksViewModel : ViewModelBase
	{
		private IVersionControlClientManager clientManager;

		private BindingList<CEZ0> tasks;

		private nBnL context;

		public BindingList<CEZ0> Tasks
		{
			get
			{
				if (tasks == null)
				{
					tasks = new BindingList<CEZ0>();
					tasks.ListChanged += Tasks_ListChanged;
				}
				return tasks;
			}
		}

		public TfsTasksViewModel(nBnL context)
		{
			this.context = context;
			// Clearing here means associations saved by an earlier instance are dropped when a new
			// one is made for the same context.
			AssociatedTasks.Clear();
		}

		private Dictionary<int, WorkItemAssociation> AssociatedTasks
		{
			get
			{
				// Created on first use so every instance sharing the context reads and writes one
				// dictionary.
				if (!context.bBbY().ContainsKey("TfsAssociatedTasks"))
				{
					context.bBbY()["TfsAssociatedTasks"] = new Dictionary<int, WorkItemAssociation>();
				}
				return (Dictionary<int, WorkItemAssociation>)context.bBbY()["TfsAssociatedTasks"];
			}
		}

		private IVersionControlClientManager ClientManager
		{
			get
			{
				if (clientManager == null)
				{
					clientManager = ServiceManager.Container.Resolve<IVersionControlClientManager>();
				}
				return clientManager;
			}
		}

		public async Task<ICollection> GetProjectsAsync(CancellationToken cancellationToken)
		{
			// A dedicated client is connected for listing projects and disposed afterwards, unlike
			// the pooled client used for queries and work items.
			using (TfsClient client = new TfsClient(context.Link.RepositoryInfo))
			{
				await ((VersionControlClientBase)client).ConnectAsync(cancellationToken);
				return client.GetProjects().ToArray();
			}
		}

		public async Task<ICollection> GetQueriesAsync(string projectName, CancellationToken cancellationToken)
		{
			IVersionControlClient client = await ClientManager.GetClientAsync(context.Link.RepositoryInfo, false, cancellationToken);
			try
			{
				return ((ITfsClient)client).GetQueries(projectName).ToArray();
			}
			finally
			{
				// Every client taken from the manager is handed back even when the query throws.
				ClientManager.ReleaseClient(client);
			}
		}

		public Task<ICollection> GetWorkItemsAsync(string projectName, string queryName, CancellationToken cancellationToken)
		{
			// Runs on the thread pool so a slow query does not block the caller's thread.
			return Task.Run<ICollection>(async () =>
			{
				IVersionControlClient client = await ClientManager.GetClientAsync(context.Link.RepositoryInfo, false, cancellationToken);
				try
				{
					return ((ITfsClient)client).GetWorkItemsFromQuery(projectName, queryName).ToArray();
				}
				finally
				{
					ClientManager.ReleaseClient(client);
				}
			}, cancellationToken);
		}

		public string[] GetAssociationNames()
		{
			return Enum.GetNames(typeof(WorkItemAssociation));
		}

		public void SaveAssociations()
		{
			// The saved set is rebuilt from scratch, so tasks unchecked since the last save are
			// removed.
			AssociatedTasks.Clear();
			foreach (CEZ0 task in Tasks.Where((CEZ0 item) =>
			{
				// Only items with a positive id are kept; Add throws if two tasks share an id.
				return item.fEZD > 0;
			}))
			{
				AssociatedTasks.Add(task.fEZD, task.hE3Z);
			}
		}

		private void Tasks_ListChanged(object sender, ListChangedEventArgs e)
		{
			OnPropertyChanged("Tasks");
		}
	}
}
