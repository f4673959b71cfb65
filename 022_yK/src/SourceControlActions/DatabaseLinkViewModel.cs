using System;
using System.ComponentModel;
using Devart.ComponentModel.MVVM;
using Devart.SytaTor;
using Devart.SytaTor.SourceControl;
using Devart.SytaTor.VersionControl;
using Devart.SytaTor.VersionControl.ViewModels;
using Devart.Shell;

namespace SourceControlActions
{
    /// <summary>
    /// Edits a DatabaseToVersionControlLink link; most values are written straight into the link, but the workflow type is
    /// only copied back in BuildLink.
    /// </summary>
    internal class DatabaseLinkViewModel : ViewModelBase, IDisposable
    {
        private DatabaseToVersionControlLink link;

        private DatabaseDevelopmentModelType? workflowType;

        private IDataConnectionService dataConnectionService;

        private RepositoryManagerViewModel repositoryManager;

        private string localFolder;

        private IDataConnectionSupport connection;

        public static readonly string SharedWorkflowPropertyName = "SharedWorkflow";

        public static readonly string DedicatedWorkflowPropertyName = "DedicatedWorkflow";

        /// <summary>
        /// The workflow type is copied so edits do not touch the link until BuildLink.
        /// </summary>
        public DatabaseLinkViewModel(DatabaseToVersionControlLink link)
        {
            this.link = link;
            workflowType = link.WorkflowType;
            repositoryManager = new RepositoryManagerViewModel();
            repositoryManager.PropertyChanged += OnRepositoryManagerPropertyChanged;
            if (link.RepositoryInfo != null)
            {
                GetRepositoryManager().RepositoryName = link.RepositoryInfo.Name;
            }
            dataConnectionService = ServiceManager.GetService<IDataConnectionService>();
        }

        /// <summary>
        /// A new repository invalidates the cached local folder, so it is worked out again on the
        /// next GetLocalFolder.
        /// </summary>
        private void OnRepositoryManagerPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "RepositoryViewModel")
            {
                localFolder = null;
            }
        }

        public void Dispose()
        {
            if (repositoryManager != null)
            {
                repositoryManager.PropertyChanged -= OnRepositoryManagerPropertyChanged;
                repositoryManager.Dispose();
            }
        }

        public RepositoryManagerViewModel GetRepositoryManager()
        {
            return repositoryManager;
        }

        public RepositoryViewModel RepositoryViewModel
        {
            get
            {
                return GetRepositoryManager().RepositoryViewModel;
            }
            set
            {
                GetRepositoryManager().RepositoryViewModel = value;
            }
        }

        public DatabaseToVersionControlLink Link => link;

        [Bindable(true)]
        public IDataConnectionSupport Connection
        {
            get
            {
                return connection;
            }
            set
            {
                // Only real changes reach the link and raise PropertyChanged, which stops feedback
                // loops with bound controls.
                if (connection != value)
                {
                    connection = value;
                    Link.SetConnectionModel(connection?.DataConnectionModel);
                    OnPropertyChanged("Connection");
                }
            }
        }

        [Bindable(true)]
        public string Database
        {
            get
            {
                return Link.Database;
            }
            set
            {
                if (Link.Database != value)
                {
                    Link.Database = value;
                    OnPropertyChanged("Database");
                }
            }
        }

        /// <summary>
        /// Shared and dedicated are two views of one nullable value; when it is null both read
        /// false.
        /// </summary>
        [Bindable(true)]
        public bool SharedWorkflow
        {
            get
            {
                return workflowType.HasValue && workflowType.Value == DatabaseDevelopmentModelType.SharedDatabase;
            }
            set
            {
                // Setting false picks the other model rather than clearing it, so unchecking one
                // box checks the other.
                workflowType = (value ? DatabaseDevelopmentModelType.SharedDatabase : DatabaseDevelopmentModelType.DedicatedDatabase);
                // Only this property's change is raised, so bindings to DedicatedWorkflow are not
                // told its value flipped.
                OnPropertyChanged(SharedWorkflowPropertyName);
            }
        }

        [Bindable(true)]
        public bool DedicatedWorkflow
        {
            get
            {
                return workflowType.HasValue && workflowType.Value == DatabaseDevelopmentModelType.DedicatedDatabase;
            }
            set
            {
                workflowType = (value ? DatabaseDevelopmentModelType.DedicatedDatabase : DatabaseDevelopmentModelType.SharedDatabase);
                OnPropertyChanged(DedicatedWorkflowPropertyName);
            }
        }

        public DatabaseDevelopmentModelType? GetWorkflowType()
        {
            return workflowType;
        }

        /// <summary>
        /// With a value both setters run, so both change events fire; with null no setter can
        /// express it and the events are raised directly.
        /// </summary>
        public void SetWorkflowType(DatabaseDevelopmentModelType? value)
        {
            workflowType = value;
            if (workflowType.HasValue)
            {
                DedicatedWorkflow = (workflowType.Value == DatabaseDevelopmentModelType.DedicatedDatabase);
                SharedWorkflow = (workflowType.Value == DatabaseDevelopmentModelType.SharedDatabase);
            }
            else
            {
                OnPropertyChanged(DedicatedWorkflowPropertyName);
                OnPropertyChanged(SharedWorkflowPropertyName);
            }
        }

        /// <summary>
        /// Prefers the repository's own folder; if empty, a new folder is generated once and cached
        /// until the repository changes.
        /// </summary>
        public string GetLocalFolder()
        {
            if (string.IsNullOrEmpty(localFolder))
            {
                if (!string.IsNullOrEmpty(RepositoryViewModel.RepositoryInfo.LocalFolder))
                {
                    localFolder = RepositoryViewModel.RepositoryInfo.LocalFolder;
                }
                else
                {
                    localFolder = VersionControlUtils.GetNewRepositoryLocalFolder();
                }
            }
            return localFolder;
        }

        public string SourceFolderPath => Link.SourceFolderPath;

        /// <summary>
        /// The repository info is cloned so later edits in the view model do not alter the built
        /// link; the local folder is set on the clone only.
        /// </summary>
        public DatabaseToVersionControlLink BuildLink()
        {
            if (workflowType.HasValue)
            {
                Link.WorkflowType = workflowType.Value;
            }
            Link.RepositoryInfo = (IRepositoryInfo)((ICloneable)RepositoryViewModel.RepositoryInfo).Clone();
            Link.RepositoryInfo.LocalFolder = GetLocalFolder();
            return Link;
        }
    }
}
