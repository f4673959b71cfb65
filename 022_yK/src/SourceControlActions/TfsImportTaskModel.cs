/*
 * Backs an editor for linking TFS work items. TfsImportTaskModel holds a bindable list of
 * TfsTaskItem rows and loads projects, queries and work items through a version control client. It
 * writes the chosen task ids and association types into a dictionary kept in owner.kk5 under
 * "TfsAssociatedTasks". Each TfsTaskItem takes its task id from the leading word of TaskString and
 * its association from AssociationTypeString. Creating a model clears the stored associations, so
 * SaveAssociatedTasks must run after editing for any to remain.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Devart.ComponentModel.MVVM;
using Devart.SytaTor.VersionControl;
using Devart.Shell;

namespace SourceControlActions
{
  internal class TfsImportTaskModel : ViewModelBase
  {
    public TfsImportTaskModel(qkl owner)
    {
      this.owner = owner;
      // Clearing here empties the shared dictionary, so associations saved earlier for the same
      // owner are dropped as soon as a new model is created.
      this.GetAssociatedTasks().Clear();
    }

    /// <summary>
    /// Creates the dictionary in owner.kk5 on first use and returns that same instance afterwards,
    /// so clearing and later writes all act on one shared object.
    /// </summary>
    private Dictionary<int, WorkItemAssociation> GetAssociatedTasks()
    {
      bool flag = !owner.kk5.ContainsKey("TfsAssociatedTasks");
      if (flag)
      {
        owner.kk5["TfsAssociatedTasks"] = new Dictionary<int, WorkItemAssociation>();
      }
      return (Dictionary<int, WorkItemAssociation>)owner.kk5["TfsAssociatedTasks"];
    }

    public BindingList<TfsTaskItem> Tasks
    {
      get
      {
        bool flag = tasks == null;
        if (flag)
        {
          tasks = new BindingList<TfsTaskItem>();
          // Each ListChanged event from the list is re-raised as a change of the Tasks property.
          tasks.ListChanged += OnTasksListChanged;
        }
        return tasks;
      }
    }

    public Task<ICollection> GetWorkItemsAsync(string query, string projectName, CancellationToken cancellationToken)
    {
      // Task.Run moves getting the client and running the query off the calling thread. ToArray
      // collects the results before the finally block releases the client, which happens even when
      // the query throws.
      return Task.Run<ICollection>(async () =>
      {
        IVersionControlClient client = await GetClientManager().GetClientAsync(owner.Link.RepositoryInfo, false, cancellationToken);
        try
        {
          return ((ITfsClient)client).GetWorkItemsFromQuery(query, projectName).ToArray();
        }
        finally
        {
          GetClientManager().ReleaseClient(client);
        }
      }, cancellationToken);
    }

    public string[] GetAssociationTypeNames()
    {
      return Enum.GetNames(typeof(WorkItemAssociation));
    }

    public async Task<ICollection> GetProjectsAsync(CancellationToken cancellationToken)
    {
      // Unlike the other loaders, this opens its own TfsClient instead of borrowing one from the
      // client manager, and disposes it once the projects are read.
      using (TfsClient client = new TfsClient(owner.Link.RepositoryInfo))
      {
        await client.ConnectAsync(cancellationToken);
        return client.GetProjects().ToArray();
      }
    }

    public async Task<ICollection> GetQueriesAsync(string projectName, CancellationToken cancellationToken)
    {
      IVersionControlClient client = await GetClientManager().GetClientAsync(owner.Link.RepositoryInfo, false, cancellationToken);
      try
      {
        // ToArray runs before the finally block, so the queries are collected while the client is
        // still held.
        return ((ITfsClient)client).GetQueries(projectName).ToArray();
      }
      finally
      {
        GetClientManager().ReleaseClient(client);
      }
    }

    public void SaveAssociatedTasks()
    {
      this.GetAssociatedTasks().Clear();
      // Rows with TaskId 0 are skipped, and that includes rows whose TaskString is null or empty.
      foreach (TfsTaskItem task in from task in Tasks
                                   where task.TaskId > 0
                                   select task)
      {
        // When the same task id is listed twice in the grid, the later row's association wins.
        GetAssociatedTasks()[task.TaskId] = task.AssociationType;
      }
    }

    private void OnTasksListChanged(object sender, ListChangedEventArgs e)
    {
      OnPropertyChanged("Tasks");
    }

    private IVersionControlClientManager clientManager;

    private BindingList<TfsTaskItem> tasks;

    private qkl owner;

    /// <summary>
    /// Resolved from the service container on first use and kept for the life of the model.
    /// </summary>
    private IVersionControlClientManager GetClientManager()
    {
      bool flag = clientManager == null;
      if (flag)
      {
        clientManager = ServiceManager.Container.Resolve<IVersionControlClientManager>();
      }
      return clientManager;
    }
  }

  internal class TfsTaskItem : ViewModelBase
  {
    public string Project
    {
      get
      {
        return project;
      }
      set
      {
        bool flag = Project == value;
        if (!flag)
        {
          project = value;
          // A new project resets Query and TaskString to null, and a null TaskString parses as id
          // 0, so TaskId also returns to 0.
          Query = (TaskString = null);
          OnPropertyChanged("Project");
        }
      }
    }

    public string Query
    {
      get
      {
        return query;
      }
      set
      {
        bool flag = Query != value;
        if (flag)
        {
          query = value;
          OnPropertyChanged("Query");
        }
      }
    }

    public string TaskString
    {
      get
      {
        return taskString;
      }
      set
      {
        bool flag = TaskString != value;
        if (flag)
        {
          int num;
          // Text that does not parse is ignored and the previous string and TaskId stay. For
          // example, "42 Fix login" sets TaskId to 42, while a later "abc" leaves it at 42.
          bool flag2 = TryParseTaskId(value, out num);
          if (flag2)
          {
            TaskId = num;
            taskString = value;
            OnPropertyChanged("TaskString");
          }
        }
      }
    }

    [Browsable(false)]
    public int TaskId
    {
      get
      {
        return taskId;
      }
      private set
      {
        this.taskId = value;
      }
    }

    public string AssociationTypeString
    {
      get
      {
        return AssociationType.ToString();
      }
      set
      {
        bool flag = AssociationTypeString == value;
        if (!flag)
        {
          // Enum.Parse throws ArgumentException for any name not defined in WorkItemAssociation.
          // Only AssociationTypeString raises a change notification, not AssociationType.
          AssociationType = (WorkItemAssociation)Enum.Parse(typeof(WorkItemAssociation), value);
          OnPropertyChanged("AssociationTypeString");
        }
      }
    }

    [Browsable(false)]
    public WorkItemAssociation AssociationType
    {
      get
      {
        return this.associationType;
      }
      private set
      {
        associationType = value;
      }
    }

    /// <summary>
    /// Only the text before the first space is parsed, so "123 Some title" gives 123. Null or empty
    /// text counts as success with id 0, and a non-numeric first word fails.
    /// </summary>
    public static bool TryParseTaskId(string text, out int taskId)
    {
      taskId = 0;
      bool result;
      if (string.IsNullOrEmpty(text))
      {
        result = true;
      }
      else
      {
        string firstWord = text.Split(new char[]
        {
          ' '
        }, 2).First<string>();
        result = int.TryParse(firstWord, out taskId);
      }
      return result;
    }

    public TfsTaskItem()
    {
    }

    private string project;

    private string query;

    private string taskString;

    private int taskId;

    private WorkItemAssociation associationType;
  }
}
