/*
 * Drives a progress control for a data comparison run. The constructor builds a list of task rows
 * that fits the operation type. Progress calls coming from the comparison move rows from
 * InProgress to Hidden and recompute an overall percentage. The bar is updated only after OnReady
 * has supplied the view. Hide detaches the view and drops the comparison, so Pause, Resume, Skip
 * and Cancel do nothing until another run is set up. Source and target describe progress is shown
 * on two adjacent rows at once, with group names localized.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Devart.SytaTor.Controls;
using Devart.SytaTor.Progress;
using Devart.SytaTor.UI.ProgressControl;
using Devart.Shell;

namespace Devart.SytaTor.Compare
{
	// Represents the logic of the progress view.
	// It's implements the IComparisonProgressViewPresenter interface, 
	// which provides methods that must be implemented for the correct progress persentation in the view.
	public class DataComparisonProgressViewPresenter : IComparisonProgressViewPresenter, IProgressControlPresenter
    {
        /// <summary>
        /// Set by OnReady and cleared by Hide. Every method that uses the view checks this field
        /// for null first.
        /// </summary>
        private ProgressControl progressControl;

        /// <summary>
        /// Cleared by Hide, which makes IsWorking false from then on.
        /// </summary>
        private DataComparison dataComparison;

		// Maps progress group to current task in the dataSource.
		private readonly int[] operationsToTasksMap;

		// Step(in percents) of progress for one task.
		private readonly int oneTaskStep;

		// Last progress. Used to avoid progress moving backward.
		private int lastProgress;

		// All tasks that helps display object comparison progress
		private readonly BindingList<TaskViewModel> dataSource;

		#region .ctor

		public DataComparisonProgressViewPresenter(ComparisonOperationType operationType, DataComparison dataComparison)
        {
            this.dataComparison = dataComparison;

			#region Set datasource

			switch (operationType)
			{
				case ComparisonOperationType.Describe:
				case ComparisonOperationType.Refresh:
				case ComparisonOperationType.RefreshSelected:
				case ComparisonOperationType.Comparison:
					dataSource = new BindingList<TaskViewModel>
					{
						new TaskViewModel
						{
							Description = CompareSR.OpeningConnections
						},
						new TaskViewModel
						{
							Description = CompareSR.ComparisonOperation_SourceDescribing
						},
						new TaskViewModel
						{
							Description = CompareSR.ComparisonOperation_TargetDescribing
						},
						new TaskViewModel
						{
							Description = CompareSR.ComparisonOperation_Mapping,
						},
						new TaskViewModel
						{
							Description = CompareSR.ComparisonOperation_Comparing,
							AllowSkip = true,
						}
					};

					// Progress reads this map at e.TaskIndex + 1, so entry 0 serves task index -1.
					// For example, TaskIndex 1 gives map[2] = 3, which is the Mapping row. Row 2
					// (target describing) has no entry because it is updated together with row 1.
					operationsToTasksMap = new[] { 0, 1, 3, 4 };
					break;
				case ComparisonOperationType.HomogeneousMapping:

					// When object definitions are not reloaded, there are no describing or mapping
					// rows, only connection and comparing.
					if (dataComparison.Mapper.ResetMapType == ResetMapType.ReloadObjectDefinition)
					{
						dataSource = new BindingList<TaskViewModel>
						{
							new TaskViewModel
							{
								Description = CompareSR.OpeningConnections
							},
							new TaskViewModel
							{
								Description = CompareSR.ComparisonOperation_Mapping
							},
							new TaskViewModel
							{
								Description = CompareSR.ComparisonOperation_Comparing,
								AllowSkip = true
							}
						};

						operationsToTasksMap = new[] { 0, 1, 2 };
					}
					else
					{
						dataSource = new BindingList<TaskViewModel>
						{
							new TaskViewModel
							{
								Description = CompareSR.OpeningConnections
							},
							new TaskViewModel
							{
								Description = CompareSR.ComparisonOperation_Comparing,
								AllowSkip = true
							}
						};

						operationsToTasksMap = new[] { 0, 1 };
					}

					break;

				case ComparisonOperationType.HeterogeneousMapping:
					dataSource = new BindingList<TaskViewModel>
					{
						new TaskViewModel
						{
							Description = CompareSR.OpeningConnections
						},
						new TaskViewModel
						{
							Description = CompareSR.ComparisonOperation_SourceDescribing
						},
						new TaskViewModel
						{
							Description = CompareSR.ComparisonOperation_TargetDescribing
						},
						new TaskViewModel
						{
							Description = CompareSR.ComparisonOperation_Mapping
						}
					};

					operationsToTasksMap = new[] { 0, 1, 3 };

					break;

				case ComparisonOperationType.ActualHeterogeneousMapping:
					dataSource = new BindingList<TaskViewModel>
					{
						new TaskViewModel
						{
							Description = CompareSR.OpeningConnections
						},
						new TaskViewModel
						{
							Description = CompareSR.ComparisonOperation_Mapping
						}
					};

					operationsToTasksMap = new[] { 0, 1 };

					break;
				default:
					throw new InvalidOperationException(string.Format("Unknown the {0} operation type.", operationType));
			}

			#endregion

			// This is integer division. Five rows give 20, four give 25, and three give 33, so
			// with three rows a full run reaches only 99.
			oneTaskStep = 100 / DataSource.Count;
        }

		#endregion

        public string Title
		{
			get
			{
				return UISR.DataComparison;
			}
		}

        #region Implementation of IComparisonProgressViewPresenter

        public IBindingList DataSource
		{
			get
			{
				return dataSource;
			}
		}

        #endregion

        #region Implementation of IProgressControlPresenter

        /// <summary>
        /// After the references are cleared, later calls return early. A second Hide call is
        /// harmless because it finds the view already null.
        /// </summary>
        public void Hide()
        {
			if (IsViewNull())
			{
				return;
			}

            progressControl.Stop();

            progressControl.Presenter = null;

            progressControl.Visible = false;

            progressControl = null;

            dataComparison = null;
		}

        public void Pause()
        { 
            if (IsViewNull())
			{
				return;
			}

            progressControl.Pause();
        }

        public void Resume()
        { 
            if (IsViewNull())
			{
				return;
			}

            progressControl.Resume();
        }

        /// <summary>
        /// IsWorking is checked again after the question because the run may have finished while
        /// the question was shown. The view is hidden either way once the user confirms.
        /// </summary>
        public void Cancel()
        {
			if (IsWorking())
			{
				var result = Devart.Shell.ServiceManager.Messages.AskQuestion(progressControl.FindForm(), SR.CancelOperationQuestion);
				if (result)
				{
					if (IsWorking())
					{
						dataComparison.Cancel();
					}

					Hide();

				}
			}
        }

        public void Skip()
        {
            if (IsWorking())
            {
                dataComparison.Skip();
            }
        }

        /// <summary>
        /// Connects the view to this presenter, turns on elapsed time and overall progress, and
        /// shows the view at a fixed height of 308.
        /// </summary>
        public void OnReady(ProgressControl view)
        {
            progressControl = view;

            progressControl.ElapsedEnabled = true;
            progressControl.Presenter = this;
            progressControl.ShowOverallProgress = true;
            progressControl.Title = this.Title;
            progressControl.OnReady();
            progressControl.SetHeight(308);

            progressControl.Visible = true;
        }

        #endregion

        // Implements IComparisonProgressPresenter
        public void Progress(ComparisonProgressEventArgs e)
		{
			// An index past the end of the map throws IndexOutOfRangeException.
			int currentTaskIndex = operationsToTasksMap[e.TaskIndex + 1];
			// Entering a row finishes the row before it: if that row is still InProgress, its
			// description is cleared and it is hidden.
			if (currentTaskIndex > 0)
			{
				// Check previous task
				var previousTask = dataSource[currentTaskIndex - 1];
				if (previousTask.Status == TaskState.InProgress)
				{
					// Clear previous task
					previousTask.ProgressDescription = string.Empty;
					// Hide task
					previousTask.Status = TaskState.Hidden;
				}

				// If previousTask is object describing
				if (IsObjectDescribingTask(previousTask))
				{
					// Check is first.
					if (dataSource[currentTaskIndex - 2].Status == TaskState.InProgress)
					{
						// Clear task
						previousTask = dataSource[currentTaskIndex - 2];
						// Mapping follows the two describing rows, so the source describing row
						// two places back is also closed if the last describe update left it
						// running.
						previousTask.ProgressDescription = string.Empty;
						// Hide task
						previousTask.Status = TaskState.Hidden;
					}
				}

			}

			// Check current task.
			var currentTask = dataSource[currentTaskIndex];
			currentTask.Minimum = 0;
			currentTask.Maximum = 100;
			// A describing row handles source and target together. The current row takes
			// e.SourceDescribeInfo and the next row takes e.TargetDescribeInfo. A Position of
			// exactly 100 hides a row. Null info leaves the row InProgress with an empty
			// description.
			if (IsObjectDescribingTask(currentTask))
			{
				// Process object describing

				if (e.SourceDescribeInfo?.Position == 100)
				{
					// Hide current task
					currentTask.ProgressDescription = string.Empty;
					currentTask.Status = TaskState.Hidden;
				}
				else
				{
					currentTask.ProgressDescription = GetDescribeDescription(e.SourceDescribeInfo);
					currentTask.Status = TaskState.InProgress;
				}

				// Grab another task 

				currentTask = dataSource[(currentTaskIndex + 1)];
				// currentTask now refers to the target row, so the AllowSkip check further down
				// reads that row.
				if (e.TargetDescribeInfo?.Position == 100)
				{
					// Clear other
					currentTask.ProgressDescription = string.Empty;
					currentTask.Status = TaskState.Hidden;
				}
				else
				{
					currentTask.Status = TaskState.InProgress;
					currentTask.ProgressDescription = GetDescribeDescription(e.TargetDescribeInfo);
				}
			}
			else
			{
				currentTask.Status = TaskState.InProgress;

				// The parts are joined with spaces as "<processed of count> <object> <status>".
				// When ObjectsCount is 0, the text starts with a space. An empty result keeps the
				// previous description.
				var sb = new StringBuilder();

				if (e.ObjectsCount > 0)
				{
					sb.Append(string.Format(CompareSR.Progress_ObjectsProcessed, e.ObjectsProcessed, e.ObjectsCount));
				}

				if (!string.IsNullOrEmpty(e.ProcessingObject))
				{
					sb.Append(' ');
					sb.Append(e.ProcessingObject);
				}

				if (!string.IsNullOrEmpty(e.ObjectStatus))
				{
					sb.Append(' ');
					sb.Append(e.ObjectStatus);
				}

				if (sb.Length > 0)
				{
					currentTask.ProgressDescription = sb.ToString();
				}
			}

			// CanSkip is refreshed only while the comparison is running.
			if (currentTask.AllowSkip && IsWorking())
			{
				currentTask.CanSkip = dataComparison.CanSkip;
			}


			// Passing 0 makes the bar reflect only finished (Hidden) rows. lastProgress keeps it
			// from moving back.
			SetProgressBarPosition(0);
		}

        // Implements IComparisonProgressPresenter
        public void Progress(ProgressEventArgs e)
        {
			// Falls back to the last finished row when none is in progress; none before the first
			// step starts.
			var lastTask = dataSource.LastOrDefault(t => t.Status == TaskState.InProgress) ?? dataSource.LastOrDefault(t => t.Status == TaskState.Hidden);
			// Update skip task
			if (lastTask != null && lastTask.AllowSkip)
            {
				if (IsWorking())					
						lastTask.CanSkip = dataComparison.CanSkip;
            }
	
			// e.Progress is treated as a percentage within the current row and cast to int.
			SetProgressBarPosition((int)e.Progress);
        }

        // Returns whether the progress view is not set.
        private bool IsViewNull()
		{
			return progressControl == null;
		}

		// Returns whether the comparison is running.
		private bool IsWorking()
		{
			return dataComparison != null && dataComparison.IsRunning;
		}

		// Set progress percentage
		private void SetProgressBarPosition(int progress)
        {
			if (IsViewNull())
			{
				return;
			}

			var doneTasks = dataSource.Where(t => t.Status == TaskState.Hidden).Count();

			// Example: with five rows (step 20), two of them Hidden, and progress 50, the position
			// is 2*20 + 50*20/100 = 50. Multiplying before dividing keeps the integer math from
			// rounding small steps down to 0. Each Hidden describing row counts as one finished
			// row.
			int position = doneTasks * oneTaskStep + progress * oneTaskStep / 100;
            if (position > lastProgress)
            {
                lastProgress = position;
            }
			progressControl.UpdateProgressBar(0, 100, lastProgress);
		}

		// ObjectGroupLocalized used to convert an object group name to a localized string.
		private static string ObjectGroupLocalized(string objGroupName)
		{
			if (string.IsNullOrEmpty(objGroupName))
				return "";

			// Group names are matched exactly and case-sensitively. Unknown names are returned
			// unchanged.
			switch (objGroupName)
			{
				case "ConstraintColumns":
					return GlossaryRes.Constants;

				case "IndexColumn":
					return GlossaryRes.Indexes;

				case "PartitionInfo":
					return GlossaryRes.PartitionInfo;

				case "PartitionColumn":
				case "IndexPartitionInfo":
				case "IndexPartitionColumn":
				case "IndexSubPartitionColumn":
				case "IndexPartition":
				case "Partition":
					return GlossaryRes.Partitions;

				case "Template":
					return GlossaryRes.Template;

				case "SubPartitionColumn":
					return GlossaryRes.SubPartitions;

				case "IlmPolicy":
					return GlossaryRes.IlmPolicy;

				case "IndexOrganizationInfo":
				case "IndexOrganizationStorage":
					return GlossaryRes.IndexOrganizationInfo;

				case "SupplementalLog":
				case "SupplementalLogColumns":
					return GlossaryRes.Logs;

				case "ExtendedProperties":
					return GlossaryRes.ExtendedProperties;

				case "ExtendedIndexProperty":
					return GlossaryRes.ExtendedIndexProperties;

				case "ExtendedConstraintProperty":
					return GlossaryRes.ExtendedConstraintProperty;

				case "ExtendedParameterProperty":
					return GlossaryRes.ExtendedParameterProperty;

				case "ProcNumberedSource":
				case "ProcMainSource":
					return GlossaryRes.ProcNumberedSource;

				case "Statistics":
					return GlossaryRes.Statistics;

				case "ServiceContractUsages":
					return GlossaryRes.Services;

				case "SearchPropertyList":
				case "SearchProperty":
					return GlossaryRes.SearchPropertyList;

				case "Event Notification Events":
				case "EventNotificationExtendedProperties":
					return GlossaryRes.EventNotifications;

				case "Columns":
					return GlossaryRes.Columns;

				case "ClusteredColumnsOfTable":
					return GlossaryRes.ClusteredColumnsOfTable;

				case "Dependencies":
					return GlossaryRes.Dependencies;

				case "XmlType":
					return GlossaryRes.XmlType;

				case "HashExpression":
					return GlossaryRes.HashExpression;

				case "Comment":
					return GlossaryRes.Comment;

				case "FlashbackArchive":
					return GlossaryRes.FlashbackArchive;

				case "ColumnComment":
					return GlossaryRes.ColumnComment;

				case "SpatialIndex":
					return GlossaryRes.SpatialIndex;
				case "SecurityPolicyPredicate":
				case "SecurityPolicy":
					return GlossaryRes.SecurityPolicy;

				case "XmlSelectiveIndexNamespace":
					return GlossaryRes.XmlSelectiveIndexNamespace;

				case "XmlSelectiveIndexPath":
					return GlossaryRes.XmlSelectiveIndexPath;

				case "XmlIndex":
					return GlossaryRes.XmlIndex;

				case "PlanGuide":
					return GlossaryRes.PlanGuide;

				case "ColumnMasterKey":
					return GlossaryRes.ColumnMasterKey;

				case "ColumnEncryptionKey":
					return GlossaryRes.ColumnEncryptionKey;

				case "ExternalTable":
					return GlossaryRes.ExternalTable;

				case "PostDeployment.sql":
					return GlossaryRes.PostDeployment;

				default:
					return objGroupName;
			}
		}

		// Converts describeInfo to string
		private static string GetDescribeDescription(DescribeProgressEventArgs describeInfo)
		{
			if (describeInfo == null)
			{
				return string.Empty;
			}

			var sb = new StringBuilder();

			// Group and subgroup are shown only when the group localizes to non-empty text, and
			// the index range is then appended. The full form is "<group> <subgroup>
			// (IndexFrom-IndexTo): <object>". With only ObjectName set, the result is just the
			// name.
			string text = GetDescribeDescription(describeInfo.GroupName);
			if (!string.IsNullOrEmpty(text))
			{
				sb.Append(text);
				text = GetDescribeDescription(describeInfo.SubGroupName);
				if (!string.IsNullOrEmpty(text))
				{
					sb.Append(' ').Append(text);
				}

				sb.Append(string.Format(" ({0}-{1})", describeInfo.IndexFrom, describeInfo.IndexTo));
			}

			if (!string.IsNullOrEmpty(describeInfo.ObjectName))
			{

				if (sb.Length > 0)
				{
					sb.Append(": ");
				}
				sb.Append(describeInfo.ObjectName);
			}

			return sb.ToString();
		}

		// Converts describe string resource to localized string.
		private static string GetDescribeDescription(string groupName)
		{
			// A result equal to the input is taken to mean no resource matched, and the fixed
			// table is tried instead.
			string localizedString = SytaTorUtils.GetStringResourceByType(groupName, true);
			if (localizedString == groupName)
			{
				localizedString = ObjectGroupLocalized(groupName);
			}

			return localizedString;
		}

		private static bool IsObjectDescribingTask(TaskViewModel task)
		{
			// ReferenceEquals compares string instances, not text. It matches only if the
			// CompareSR property returns the same instance that was stored in Description when the
			// row was built.
			return ReferenceEquals(task.Description, CompareSR.ComparisonOperation_SourceDescribing) || ReferenceEquals(task.Description, CompareSR.ComparisonOperation_TargetDescribing);
		}

		/// <summary>
		/// Calls to this method are compiled only in DEBUG builds. It asserts that only the last
		/// row may be in a state other than Hidden.
		/// </summary>
		[System.Diagnostics.Conditional("DEBUG")]
		private void CheckTasks()
        {
			for (int i = 0; i < DataSource.Count; i++)
			{
				if (dataSource[i].Status != TaskState.Hidden)
				{
					if (DataSource.Count != i + 1)
					{
						// Has to be only the task in progress.
						System.Diagnostics.Debug.Assert(false);
					}
				}
			}
		}
	}
}
