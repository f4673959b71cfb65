using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Devart.SytaTor;
using Devart.SytaTor.Compare;
using Devart.SytaTor.SourceControl;
using Devart.Shell;

namespace SourceControlOperations
{
	internal class GetDependenciesOperation : SourceControlActions.SourceControlActionHandler
	{
		private SourceControlActions.OperationStep _compareStep;

		private SourceControlActions.OperationStep _databaseDependenciesStep;

		private SourceControlActions.OperationStep _sourceFolderDependenciesStep;

		private SourceControlActions.OperationStep _databaseFolderDependenciesStep;

		private SourceControlActions.OperationStep _additionalDependenciesStep;

		public GetDependenciesOperation(LinkWizardModel model, Devart.SytaTor.SourceControl.Committing.CommitContext context) : base(model, context)
		{
		}

		public SourceControlOperation Operation { get; set; }

		protected override SourceControlOperation GetActionType() => SourceControlOperation.GetDependencies;

		protected override void PrepareTasks(List<ISourceControlTask> faQd)
		{
			// Every step is reset first; ExecuteActionAsync treats a null step as not scheduled.
			_compareStep = (_additionalDependenciesStep = (_databaseDependenciesStep = (_sourceFolderDependenciesStep = (_databaseFolderDependenciesStep = null))));
			// Each dependency build is scheduled only while the matching model value is null.
			if (SourceControlModel.GetNewObjectDependencies() == null)
			{
				_databaseDependenciesStep = new SourceControlActions.OperationStep(SourceControlTaskType.BuildDependencies, SourceControlLocation.Database, SourceControlLocation.None, GetTaskInfo());
				faQd.Add(_databaseDependenciesStep);
			}
			if (SourceControlModel.GetModifiedObjectDependencies() == null)
			{
				_sourceFolderDependenciesStep = new SourceControlActions.OperationStep(SourceControlTaskType.BuildDependencies, SourceControlLocation.SourceFolder, SourceControlLocation.None, GetTaskInfo());
				faQd.Add(_sourceFolderDependenciesStep);
			}
			// The database-folder build applies only to the Shared workflow.
			if (SourceControlModel.Link.WorkflowType == DatabaseDevelopmentModelType.Shared && SourceControlModel.GetDeletedObjectDependencies() == null)
			{
				_databaseFolderDependenciesStep = new SourceControlActions.OperationStep(SourceControlTaskType.BuildDependencies, SourceControlLocation.DatabaseFolder, SourceControlLocation.None, GetTaskInfo());
				faQd.Add(_databaseFolderDependenciesStep);
			}
			// Compare and additional dependencies run only when IncludeDependencies is set. Commit
			// goes from database to source folder, GetLatest the reverse, Undo from the database
			// folder (Shared) or source folder into the database.
			if (SourceControlModel.Options.IncludeDependencies)
			{
				switch (Operation)
				{
					case SourceControlOperation.Commit:
						_compareStep = new SourceControlActions.OperationStep(SourceControlTaskType.Compare, SourceControlLocation.Database, SourceControlLocation.SourceFolder, GetTaskInfo());
						_additionalDependenciesStep = new SourceControlActions.OperationStep(SourceControlTaskType.GetAdditionalDependencies, SourceControlLocation.Database, SourceControlLocation.SourceFolder, GetTaskInfo());
						break;
					case SourceControlOperation.GetLatest:
						_compareStep = new SourceControlActions.OperationStep(SourceControlTaskType.Compare, SourceControlLocation.SourceFolder, SourceControlLocation.Database, GetTaskInfo());
						_additionalDependenciesStep = new SourceControlActions.OperationStep(SourceControlTaskType.GetAdditionalDependencies, SourceControlLocation.SourceFolder, SourceControlLocation.Database, GetTaskInfo());
						break;
					case SourceControlOperation.Undo:
						{
							SourceControlLocation xdd = SourceControlModel.Link.WorkflowType == DatabaseDevelopmentModelType.Shared ? SourceControlLocation.DatabaseFolder : SourceControlLocation.SourceFolder;
							_compareStep = new SourceControlActions.OperationStep(SourceControlTaskType.Compare, xdd, SourceControlLocation.Database, GetTaskInfo());
							_additionalDependenciesStep = new SourceControlActions.OperationStep(SourceControlTaskType.GetAdditionalDependencies, xdd, SourceControlLocation.Database, GetTaskInfo());
							break;
						}
					default:
						// Any other operation throws, but only while IncludeDependencies is set.
						throw new ArgumentException();
				}
				faQd.Add(_compareStep);
				faQd.Add(_additionalDependenciesStep);
			}
		}

		protected override async Task ExecuteActionAsync(SourceControlActions.OperationParameters actionParams)
		{
			SourceControlActions.DependenciesParameters parameters = (SourceControlActions.DependenciesParameters)actionParams;
			List<Task> tasks = new List<Task>();
			// Read only for Undo; the Shared choice matches the side chosen in PrepareTasks.
			IEnumerable<IDbObject> dbObjects = SourceControlModel.Link.WorkflowType == DatabaseDevelopmentModelType.Shared ? GetOutputWindowController().LocalRepository.DbObjects : GetOutputWindowController().DiskSourceControlRepository.DbObjects;
			if (_databaseDependenciesStep != null)
			{
				tasks.Add(Devart.SytaTor.SourceControl.TaskExtensions.BuildDependenciesAsync(SourceControlLocation.Database, GetOutputWindowController().ServerRepository, parameters.GetCancellationToken(), _databaseDependenciesStep));
			}
			if (_sourceFolderDependenciesStep != null)
			{
				tasks.Add(Devart.SytaTor.SourceControl.TaskExtensions.BuildDependenciesAsync(SourceControlLocation.SourceFolder, GetOutputWindowController().ServerRepository, parameters.GetCancellationToken(), _sourceFolderDependenciesStep));
			}
			if (_databaseFolderDependenciesStep != null)
			{
				tasks.Add(Devart.SytaTor.SourceControl.TaskExtensions.BuildDependenciesAsync(SourceControlLocation.DatabaseFolder, GetOutputWindowController().ServerRepository, parameters.GetCancellationToken(), _databaseFolderDependenciesStep));
			}
			// A completed null result, so the comparison task is always safe to add or await.
			Task<IComparisonResult> comparison = Task.FromResult<IComparisonResult>(null);
			if (_compareStep != null)
			{
				if (Operation == SourceControlOperation.GetLatest)
				{
					comparison = Devart.SytaTor.SourceControl.TaskExtensions.CompareAsync(GetOutputWindowController().DiskSourceControlRepository.DbObjects, GetOutputWindowController().ServerSourceControlRepository.DbObjects, GetOutputWindowController().ServerRepository, actionParams.GetCancellationToken(), _compareStep);
				}
				else if (Operation == SourceControlOperation.Commit)
				{
					comparison = Devart.SytaTor.SourceControl.TaskExtensions.CompareAsync(GetOutputWindowController().ServerSourceControlRepository.DbObjects, GetOutputWindowController().DiskSourceControlRepository.DbObjects, GetOutputWindowController().ServerRepository, actionParams.GetCancellationToken(), _compareStep);
				}
				else
				{
					comparison = Devart.SytaTor.SourceControl.TaskExtensions.CompareAsync(dbObjects, GetOutputWindowController().ServerSourceControlRepository.DbObjects, GetOutputWindowController().ServerRepository, actionParams.GetCancellationToken(), _compareStep);
				}
				tasks.Add(comparison);
			}
			// Builds and comparison run together; a failure in any of them surfaces here before
			// additional dependencies are collected.
			await Task.WhenAll(tasks);
			if (_additionalDependenciesStep != null)
			{
				// The comparison has already finished, so this await returns at once.
				IComparisonResult comparisonResult = await comparison;
				ICollection<ISchemaComparisonObject> dependencies = await Devart.SytaTor.SourceControl.TaskExtensions.GetAdditionalDependenciesAsync(comparisonResult, parameters.GetItems(), _additionalDependenciesStep.GetTarget(), GetOutputWindowController().ServerRepository, parameters.GetCancellationToken(), _additionalDependenciesStep);
				foreach (ISchemaComparisonObject dependency in dependencies)
				{
					// Results are appended to the existing collection, which is not cleared first.
					parameters.GetComparisonObjects().Add(dependency);
				}
			}
		}
	}
}
