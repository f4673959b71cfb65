using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Devart.SytaTor;
using Devart.SytaTor.Compare;
using Devart.SytaTor.SourceControl;
using Devart.Shell;
using zBL5;

namespace kB4N
{
	internal class GetDependenciesOperation : TB0Z
	{
		private nBHt _compareStep;

		private nBHt _databaseDependenciesStep;

		private nBHt _sourceFolderDependenciesStep;

		private nBHt _databaseFolderDependenciesStep;

		private nBHt _additionalDependenciesStep;

		public GetDependenciesOperation(nBnL model, oBhj context) : base(model, context)
		{
		}

		public jBTR Operation { get; set; }

		protected override jBTR JEMi() => jBTR.GetDependencies;

		protected override void gEQM(List<ABTz> faQd)
		{
			// Every step is reset first; LEQQ treats a null step as not scheduled.
			_compareStep = (_additionalDependenciesStep = (_databaseDependenciesStep = (_sourceFolderDependenciesStep = (_databaseFolderDependenciesStep = null))));
			// Each dependency build is scheduled only while the matching model value is null.
			if (SourceControlModel.KBnR() == null)
			{
				_databaseDependenciesStep = new nBHt(gBT8.BuildDependencies, nBTU.Database, nBTU.None, HB01());
				faQd.Add(_databaseDependenciesStep);
			}
			if (SourceControlModel.sBbw() == null)
			{
				_sourceFolderDependenciesStep = new nBHt(gBT8.BuildDependencies, nBTU.SourceFolder, nBTU.None, HB01());
				faQd.Add(_sourceFolderDependenciesStep);
			}
			// The database-folder build applies only to the Shared workflow.
			if (SourceControlModel.Link.WorkflowType == DatabaseDevelopmentModelType.Shared && SourceControlModel.xBb3() == null)
			{
				_databaseFolderDependenciesStep = new nBHt(gBT8.BuildDependencies, nBTU.DatabaseFolder, nBTU.None, HB01());
				faQd.Add(_databaseFolderDependenciesStep);
			}
			// Compare and additional dependencies run only when IncludeDependencies is set. Commit
			// goes from database to source folder, GetLatest the reverse, Undo from the database
			// folder (Shared) or source folder into the database.
			if (SourceControlModel.Options.IncludeDependencies)
			{
				switch (Operation)
				{
					case jBTR.Commit:
						_compareStep = new nBHt(gBT8.Compare, nBTU.Database, nBTU.SourceFolder, HB01());
						_additionalDependenciesStep = new nBHt(gBT8.GetAdditionalDependencies, nBTU.Database, nBTU.SourceFolder, HB01());
						break;
					case jBTR.GetLatest:
						_compareStep = new nBHt(gBT8.Compare, nBTU.SourceFolder, nBTU.Database, HB01());
						_additionalDependenciesStep = new nBHt(gBT8.GetAdditionalDependencies, nBTU.SourceFolder, nBTU.Database, HB01());
						break;
					case jBTR.Undo:
						{
							nBTU xdd = SourceControlModel.Link.WorkflowType == DatabaseDevelopmentModelType.Shared ? nBTU.DatabaseFolder : nBTU.SourceFolder;
							_compareStep = new nBHt(gBT8.Compare, xdd, nBTU.Database, HB01());
							_additionalDependenciesStep = new nBHt(gBT8.GetAdditionalDependencies, xdd, nBTU.Database, HB01());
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

		protected override async Task LEQQ(zBL7 actionParams)
		{
			jBLD parameters = (jBLD)actionParams;
			List<Task> tasks = new List<Task>();
			// Read only for Undo; the Shared choice matches the side chosen in gEQM.
			IEnumerable<IDbObject> dbObjects = SourceControlModel.Link.WorkflowType == DatabaseDevelopmentModelType.Shared ? FB0m().zBhe().DbObjects : FB0m().XBhk().DbObjects;
			if (_databaseDependenciesStep != null)
			{
				tasks.Add(DBxd.dBxj(nBTU.Database, FB0m().NBh6(), parameters.TBLe(), _databaseDependenciesStep));
			}
			if (_sourceFolderDependenciesStep != null)
			{
				tasks.Add(DBxd.dBxj(nBTU.SourceFolder, FB0m().NBh6(), parameters.TBLe(), _sourceFolderDependenciesStep));
			}
			if (_databaseFolderDependenciesStep != null)
			{
				tasks.Add(DBxd.dBxj(nBTU.DatabaseFolder, FB0m().NBh6(), parameters.TBLe(), _databaseFolderDependenciesStep));
			}
			// A completed null result, so the comparison task is always safe to add or await.
			Task<IComparisonResult> comparison = Task.FromResult<IComparisonResult>(null);
			if (_compareStep != null)
			{
				if (Operation == jBTR.GetLatest)
				{
					comparison = DBxd.zBx5(FB0m().XBhk().DbObjects, FB0m().VBhV().DbObjects, FB0m().NBh6(), actionParams.TBLe(), _compareStep);
				}
				else if (Operation == jBTR.Commit)
				{
					comparison = DBxd.zBx5(FB0m().VBhV().DbObjects, FB0m().XBhk().DbObjects, FB0m().NBh6(), actionParams.TBLe(), _compareStep);
				}
				else
				{
					comparison = DBxd.zBx5(dbObjects, FB0m().VBhV().DbObjects, FB0m().NBh6(), actionParams.TBLe(), _compareStep);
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
				ICollection<ISchemaComparisonObject> dependencies = await DBxd.EBxB(comparisonResult, parameters.eBLA(), _additionalDependenciesStep.KEMe(), FB0m().NBh6(), parameters.TBLe(), _additionalDependenciesStep);
				foreach (ISchemaComparisonObject dependency in dependencies)
				{
					// Results are appended to the existing collection, which is not cleared first.
					parameters.aBLU().Add(dependency);
				}
			}
		}
	}
}
