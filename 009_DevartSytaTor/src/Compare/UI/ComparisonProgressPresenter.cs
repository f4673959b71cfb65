/*
 * Drives a progress control for a schema comparison run, showing one row per step and a weighted
 * overall bar. The constructor picks the step list for the operation type, and OnReady attaches
 * the control. The two Progress overloads then move rows between Run and Completed and recompute
 * the bar. Hide detaches the control and drops the comparison, after which Pause, Resume, Cancel
 * and bar updates do nothing.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Devart.SytaTor.Compare;
using Devart.SytaTor.Controls;
using Devart.SytaTor.DbObjects;
using Devart.SytaTor.Progress;
using Devart.SytaTor.UI.ProgressControl;
using Devart.Shell;

namespace Devart.SytaTor.Compare.UI
{
	internal class ComparisonProgressPresenter : IComparisonProgressViewPresenter, IProgressControlPresenter
	{
		/// <summary>
		/// A task row with a share of the overall bar. The weights in each list the constructor
		/// builds add up to 100, so a fully completed list yields 100.
		/// </summary>
		private class WeightedTaskViewModel : TaskViewModel
		{
			private int weight;

			public int Weight
			{
				get
				{
					return weight;
				}
				set
				{
					weight = value;
				}
			}

		}

		private Devart.SytaTor.Controls.ProgressControl progressControl;

		private readonly BindingList<TaskViewModel> tasks;

		private SchemaComparison comparison;

		/// <summary>
		/// Highest overall percentage pushed to the control so far. UpdateOverallProgress compares
		/// new totals against it, so the bar never moves back.
		/// </summary>
		private int overallProgress;

		public string Title => Devart.SytaTor.UISR.SchemaComparison;

		public IBindingList DataSource => tasks;

		public ComparisonProgressPresenter(ComparisonOperationType operationType, SchemaComparison schemaComparison)
		{

			comparison = schemaComparison;

			// Each operation type gets its own step list, in the order its progress events index
			// it. Every list is built from WeightedTaskViewModel instances, and
			// UpdateOverallProgress relies on that when it casts each row.
			switch (operationType)
			{

			// Describing source and target get most of the bar because they are reported as two
			// adjacent rows that advance together. A describing run takes the same steps.
			case ComparisonOperationType.Describe:
			case ComparisonOperationType.Compare: tasks = new BindingList<TaskViewModel>(new WeightedTaskViewModel[5]
				{
					new WeightedTaskViewModel
					{
						Description = Devart.SytaTor.CompareSR.OpeningConnections,
						Weight = 10
					},
					new WeightedTaskViewModel
					{
						Description = Devart.SytaTor.CompareSR.ComparisonOperation_SourceDescribing,
						Weight = 30
					},
					new WeightedTaskViewModel
					{
						Description = Devart.SytaTor.CompareSR.ComparisonOperation_TargetDescribing,
						Weight = 30
					},
					new WeightedTaskViewModel
					{
						Description = Devart.SytaTor.CompareSR.ComparisonOperation_Mapping,
						Weight = 10
					},
					new WeightedTaskViewModel
					{
						Description = Devart.SytaTor.CompareSR.ComparisonOperation_ComparingSchemas,
						Weight = 20
					}
				});
				break;

			// Refresh and RefreshSelected have no describing steps, so mapping and comparing carry
			// 90 of the 100 points.
			case ComparisonOperationType.Refresh: tasks = new BindingList<TaskViewModel>(new WeightedTaskViewModel[3]
				{
					new WeightedTaskViewModel
					{
						Description = Devart.SytaTor.CompareSR.OpeningConnections,
						Weight = 10
					},
					new WeightedTaskViewModel
					{
						Description = Devart.SytaTor.CompareSR.ComparisonOperation_Mapping,
						Weight = 30
					},
					new WeightedTaskViewModel
					{
						Description = Devart.SytaTor.CompareSR.ComparisonOperation_ComparingSchemas,
						Weight = 60
					}
				});
				break;

			case ComparisonOperationType.RefreshSelected: tasks = new BindingList<TaskViewModel>(new WeightedTaskViewModel[3]
				{
					new WeightedTaskViewModel
					{
						Description = Devart.SytaTor.CompareSR.OpeningConnections,
						Weight = 10
					},
					new WeightedTaskViewModel
					{
						Description = Devart.SytaTor.CompareSR.ComparisonOperation_Mapping,
						Weight = 30
					},
					new WeightedTaskViewModel
					{
						Description = Devart.SytaTor.CompareSR.ComparisonOperation_ComparingSchemas,
						Weight = 60
					}
				});
				break;

			// Remap ends after mapping, which takes everything but the 10 points for opening
			// connections.
			case ComparisonOperationType.Remap: tasks = new BindingList<TaskViewModel>(new WeightedTaskViewModel[2]
				{
					new WeightedTaskViewModel
					{
						Description = Devart.SytaTor.CompareSR.OpeningConnections,
						Weight = 10
					},
					new WeightedTaskViewModel
					{
						Description = Devart.SytaTor.CompareSR.ComparisonOperation_Mapping,
						Weight = 90
					}
				});
				break;

			}

		}

		private bool IsControlMissing => progressControl == null;

		private bool IsRunning
		{
			get
			{

				if (comparison != null)
				{

					return comparison.IsRunning;

				}

				return false;

			}
		}

		public void Cancel()
		{

			// The question is shown only while the comparison runs. IsRunning is tested again
			// after the modal dialog because the run can end while the dialog is open. The view is
			// hidden either way once the user agrees.
			if (IsRunning && ServiceManager.Messages.AskQuestion(progressControl.FindForm(), Devart.SytaTor.SR.CancelOperationQuestion))
			{

				if (IsRunning)
				{

					comparison.Cancel();

				}

				Hide();

			}

		}

		public void OnReady(Devart.SytaTor.Controls.ProgressControl control)
		{

			progressControl = control;

			progressControl.ElapsedEnabled = true;

			progressControl.Presenter = this;

			progressControl.Title = Title;

			progressControl.ShowOverallProgress = true;

			progressControl.OnReady();

			progressControl.SetHeight(308);

			progressControl.Visible = true;

		}

		public void Hide()
		{

			if (IsControlMissing)
			{

				return;

			}

			// Stops the control and unhooks this presenter before both references are cleared.
			// With comparison null, IsRunning reports false from here on.
			progressControl.Stop();

			progressControl.Presenter = null;

			progressControl.Visible = false;

			progressControl = null;

			comparison = null;

		}

		public void Progress(Devart.SytaTor.ProgressEventArgs e)
		{

			// In UpdateOverallProgress, the same percentage is applied to every running row, which
			// covers both describing rows when both are running.
			UpdateOverallProgress((int)e.Progress);

		}

		public void Progress(Devart.SytaTor.Compare.ComparisonProgressEventArgs e)
		{

			// TaskIndex names the step just left, and the row after it is the one now running. An
			// index of -1 only starts row 0, while 0 completes Opening connections (if it is still
			// running) and starts row 1.
			int num = e.TaskIndex + 1;

			if (num > 0)
			{

				TaskViewModel taskViewModel = tasks[num - 1];

				if (taskViewModel.Status == Devart.SytaTor.Controls.TaskState.Run)
				{

					taskViewModel.ProgressDescription = string.Empty;

					taskViewModel.Status = Devart.SytaTor.Controls.TaskState.Completed;

				}

			}

			TaskViewModel taskViewModel2 = tasks[num];

			taskViewModel2.Status = Devart.SytaTor.Controls.TaskState.Run;

			// When the running row is a describing row, it is updated from the source info and the
			// row at num + 1 from the target info. Each row finishes when its info reaches
			// position 100. A null info never equals 100, so that row stays running with an empty
			// description.
			if (IsDescribingTask(taskViewModel2))
			{

				if (e.SourceDescribeInfo?.Position == 100)
				{

					taskViewModel2.ProgressDescription = string.Empty;

					taskViewModel2.Status = Devart.SytaTor.Controls.TaskState.Completed;

				}
				else
				{

					taskViewModel2.ProgressDescription = FormatDescribeInfo(e.SourceDescribeInfo);

				}

				taskViewModel2 = tasks[num + 1];

				if (e.TargetDescribeInfo?.Position == 100)
				{

					taskViewModel2.ProgressDescription = string.Empty;

					taskViewModel2.Status = Devart.SytaTor.Controls.TaskState.Completed;

				}
				else
				{

					taskViewModel2.Status = Devart.SytaTor.Controls.TaskState.Run;

					taskViewModel2.ProgressDescription = FormatDescribeInfo(e.TargetDescribeInfo);

				}

			}
			else
			{

				// Other steps just show the object being processed.
				taskViewModel2.ProgressDescription = e.ProcessingObject;

			}

			// Passing 0 means running rows add nothing here, so the bar reflects only completed
			// weights until the other overload sends a percentage. For example, in a Compare run
			// with Opening connections and source describing completed, the total is 10 + 30 = 40.
			UpdateOverallProgress(0);

		}

		public void Pause()
		{

			if (!IsControlMissing)
			{

				progressControl.Pause();

			}

		}

		public void Resume()
		{

			if (!IsControlMissing)
			{

				progressControl.Resume();

			}

		}

		public void Skip()
		{

			// Steps cannot be skipped, so any call throws NotSupportedException.
			throw new NotSupportedException();

		}

		/// <summary>
		/// Example for Compare: with Opening connections completed and both describing rows running
		/// at 50, the total is 10 + 50 * 30 / 100 + 50 * 30 / 100 = 40. Integer division truncates
		/// each running share, and a total below the previous one is ignored.
		/// </summary>
		private void UpdateOverallProgress(int currentTaskProgress)
		{

			if (IsControlMissing)
			{

				return;

			}

			int num = 0;

			foreach (WeightedTaskViewModel item in tasks)
			{

				if (item.Status == Devart.SytaTor.Controls.TaskState.Completed)
				{

					num += item.Weight;

				}
				else if (item.Status == Devart.SytaTor.Controls.TaskState.Run)
				{

					num += currentTaskProgress * item.Weight / 100;

				}

			}

			if (num > overallProgress)
			{

				overallProgress = num;

				progressControl.UpdateProgressBar(0, 100, overallProgress);

			}

		}

		/// <summary>
		/// Builds "group subgroup: object". For example, group Columns with object ID gives the
		/// Columns display name followed by ": ID". The subgroup is used only when the group
		/// resolves to a non-empty name, and the colon appears only when text precedes the object
		/// name. A null info yields an empty string.
		/// </summary>
		private static string FormatDescribeInfo(DescribeProgressEventArgs info)
		{

			if (info == null)
			{

				return string.Empty;

			}

			StringBuilder stringBuilder = new StringBuilder();

			string text = GetGroupDisplayName(info.GroupName);

			if (!string.IsNullOrEmpty(text))
			{

				stringBuilder.Append(text);

				text = GetGroupDisplayName(info.SubGroupName);

				if (!string.IsNullOrEmpty(text))
				{

					stringBuilder.Append(' ').Append(text);

				}

			}

			if (!string.IsNullOrEmpty(info.ObjectName))
			{

				if (stringBuilder.Length > 0)
				{

					stringBuilder.Append(": ");

				}

				stringBuilder.Append(info.ObjectName);

			}

			return stringBuilder.ToString();

		}

		/// <summary>
		/// Fallback table from describe group keys to glossary captions, where several keys share
		/// one caption. A null or empty key gives an empty string, and an unknown key is returned
		/// unchanged, so the row shows the raw key.
		/// </summary>
		private static string GetGlossaryName(string groupName)
		{

			if (string.IsNullOrEmpty(groupName))
			{

				return string.Empty;

			}

			return (groupName) switch
			{
				"ConstraintColumns" => Devart.Shell.GlossaryRes.Constants,
				"IndexColumn" => Devart.Shell.GlossaryRes.Indexes,
				"PartitionInfo" => Devart.Shell.GlossaryRes.PartitionInfo,
				"PartitionColumn" or "IndexPartitionInfo" or "IndexPartitionColumn" or "IndexSubPartitionColumn" or "IndexPartition" or "Partition" => Devart.Shell.GlossaryRes.Partitions,
				"Template" => Devart.Shell.GlossaryRes.Template,
				"SubPartitionColumn" => Devart.Shell.GlossaryRes.SubPartitions,
				"IlmPolicy" => Devart.Shell.GlossaryRes.IlmPolicy,
				"IndexOrganizationInfo" or "IndexOrganizationStorage" => Devart.Shell.GlossaryRes.IndexOrganizationInfo,
				"SupplementalLog" or "SupplementalLogColumns" => Devart.Shell.GlossaryRes.Logs,
				"ExtendedProperties" => Devart.Shell.GlossaryRes.ExtendedProperties,
				"ExtendedIndexProperty" => Devart.Shell.GlossaryRes.ExtendedIndexProperties,
				"ExtendedConstraintProperty" => Devart.Shell.GlossaryRes.ExtendedConstraintProperty,
				"ExtendedParameterProperty" => Devart.Shell.GlossaryRes.ExtendedParameterProperty,
				"ProcNumberedSource" or "ProcMainSource" => Devart.Shell.GlossaryRes.ProcNumberedSource,
				"Statistics" => Devart.Shell.GlossaryRes.Statistics,
				"ServiceContractUsages" => Devart.Shell.GlossaryRes.Services,
				"SearchPropertyList" or "SearchProperty" => Devart.Shell.GlossaryRes.SearchPropertyList,
				"Event Notification Events" or "EventNotificationExtendedProperties" => Devart.Shell.GlossaryRes.EventNotifications,
				"Columns" => Devart.Shell.GlossaryRes.Columns,
				"ClusteredColumnsOfTable" => Devart.Shell.GlossaryRes.ClusteredColumnsOfTable,
				"Dependencies" => Devart.Shell.GlossaryRes.Dependencies,
				"XmlType" => Devart.Shell.GlossaryRes.XmlType,
				"HashExpression" => Devart.Shell.GlossaryRes.HashExpression,
				"Comment" => Devart.Shell.GlossaryRes.Comment,
				"FlashbackArchive" => Devart.Shell.GlossaryRes.FlashbackArchive,
				"ColumnComment" => Devart.Shell.GlossaryRes.ColumnComment,
				"SpatialIndex" => Devart.Shell.GlossaryRes.SpatialIndex,
				"SecurityPolicyPredicate" or "SecurityPolicy" => Devart.Shell.GlossaryRes.SecurityPolicy,
				"XmlSelectiveIndexNamespace" => Devart.Shell.GlossaryRes.XmlSelectiveIndexNamespace,
				"XmlSelectiveIndexPath" => Devart.Shell.GlossaryRes.XmlSelectiveIndexPath,
				"XmlIndex" => Devart.Shell.GlossaryRes.XmlIndex,
				"PlanGuide" => Devart.Shell.GlossaryRes.PlanGuide,
				"ColumnMasterKey" => Devart.Shell.GlossaryRes.ColumnMasterKey,
				"ColumnEncryptionKey" => Devart.Shell.GlossaryRes.ColumnEncryptionKey,
				"ExternalTable" => Devart.Shell.GlossaryRes.ExternalTable,
				"PostDeployment.sql" => Devart.Shell.GlossaryRes.PostDeployment,
				_ => groupName,
			};

		}

		private static string GetGroupDisplayName(string groupName)
		{

			// A lookup result equal to the input is taken to mean no resource matched, and the
			// glossary table is tried instead.
			string text = SytaTorUtils.GetStringResourceByType(groupName, true);

			if (text == groupName)
			{

				text = GetGlossaryName(groupName);

			}

			return text;

		}

		private static bool IsDescribingTask(TaskViewModel task)
		{

			// Strings are compared by identity, not text. A row matches only when its Description
			// is the same instance the resource property returns here.
			if (!ReferenceEquals(task.Description, Devart.SytaTor.CompareSR.ComparisonOperation_SourceDescribing))
			{

				return ReferenceEquals(task.Description, Devart.SytaTor.CompareSR.ComparisonOperation_TargetDescribing);

			}

			return true;

		}

	}

}
