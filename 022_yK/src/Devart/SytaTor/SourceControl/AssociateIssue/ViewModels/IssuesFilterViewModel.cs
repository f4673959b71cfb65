/*
 * Holds the filter state for picking an issue: project, free-text query, a task string reduced to
 * a numeric ID, and an association type settable by name. Setters raise change notifications only
 * when the value differs. Changing the project also clears the query and task string, which resets
 * TaskID to 0.
 */
using System;
using System.ComponentModel;
using Devart.ComponentModel.MVVM;
using Devart.SytaTor.VersionControl;
using System.Linq;

namespace Devart.SytaTor.SourceControl.AssociateIssue.ViewModels
{
    internal class IssuesFilterViewModel : ViewModelBase
    {
        private string _project;
        private string _query;
        private string _taskString;
        private int _taskID;
        private WorkItemAssociation _associationType;

        public string Project
        {
            get => _project;
            set
            {
                if (Project != value)
                {
                    _project = value;
                    // Clearing TaskString goes through its setter; null passes TryParse with id 0.
                    Query = TaskString = null;
                    OnPropertyChanged(nameof(Project));
                }
            }
        }

        public string Query
        {
            get => this._query;
            set
            {
                if (Query != value)
                {
                    _query = value;
                    OnPropertyChanged(nameof(Query));
                }
            }
        }

        public string TaskString
        {
            get => _taskString;
            set
            {

                if (TaskString != value)
                {
                    // A value that fails to parse is dropped silently: the old string, TaskID and
                    // notification all stay unchanged.
                    if (TryParse(value, out var id))
                    {
                        TaskID = id;
                        _taskString = value;
                        OnPropertyChanged(nameof(TaskString));
                    }
                }
            }
        }

        [Browsable(false)]
        public int TaskID { get => _taskID; private set => _taskID = value; }

        public string AssociationTypeString
        {
            get => AssociationType.ToString();
            set
            {
                if (AssociationTypeString == value) return;
                // Enum.Parse throws on null or an unknown name, leaving the old type in place.
                AssociationType = (WorkItemAssociation)Enum.Parse(typeof(WorkItemAssociation), value);
                OnPropertyChanged(nameof(AssociationTypeString));
            }
        }
        [Browsable(false)]
        public WorkItemAssociation AssociationType { get => _associationType; private set => _associationType = value; }

        public static bool TryParse(string taskString, out int id)
        {
            id = default;
            // Only the first space-delimited token is parsed, so "123 Fix login" gives 123. Null
            // or empty succeeds with id 0.
            return string.IsNullOrEmpty(taskString) || int.TryParse(taskString.Split(new[] { ' ' }, 2).First(), out id);
        }
    }
}
