/*
 * Prepares a commit of database changes into the source folder and then tidies the folder's data
 * files. Do_CreateCommands registers six steps: three run from the database to the source folder
 * and three work on the source folder alone. ExecuteProgramCode builds the change preview and then
 * fetches the script changes as a pair of revision items and comparison objects. DeleteNullData
 * empties data files whose table differs from the database copy. CleanupChanges deletes data files
 * and appends delete revision items for them, and for each folder that CleanupScriptFolder
 * returns, to the fetched list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Devart.SytaTor;
using Devart.SytaTor.Compare;
using Devart.SytaTor.VersionControl;
using Devart.Shell;

namespace Devart.SytaTor.SourceControl
{
	internal class Commit : SynchronizationScenarioBase
	{
		private SynchronizationCommand _compareCommand;
		private SynchronizationCommand _synchronizeCommand;
		private SynchronizationCommand _synchronizeDataCommand;
		private SynchronizationCommand _checkinCommand;
		private SynchronizationCommand _otherOperationsCommand;
		private SynchronizationCommand _refreshRepositoryCommand;
		public Commit(ISourceControlModel sourceControlModel, ISourceControlOperationArguments arguments) : base(sourceControlModel, arguments)
		{
		}
		protected override ScriptFolderType Do_GetTargetType()
		{
			return ScriptFolderType.Commit;
		}
		/// <summary>
		/// Fields are created in one order, but the refresh-repository step is added right after
		/// synchronize and before data synchronization, so the order of the commands list differs
		/// from the field order. The last three steps have no second side (ComparisonType.None).
		/// </summary>
		protected override void Do_CreateCommands(List<SynchronizationCommandBase> commands)
		{
			_compareCommand = new SynchronizationCommand(SynchronizationActionType.Compare, ComparisonType.Database, ComparisonType.SourceFolder, GetParentCommand());
			_synchronizeCommand = new SynchronizationCommand(SynchronizationActionType.Synchronize, ComparisonType.Database, ComparisonType.SourceFolder, GetParentCommand());
			_synchronizeDataCommand = new SynchronizationCommand(SynchronizationActionType.SynchronizeData, ComparisonType.Database, ComparisonType.SourceFolder, GetParentCommand());
			_checkinCommand = new SynchronizationCommand(SynchronizationActionType.Checkin, ComparisonType.SourceFolder, ComparisonType.None, GetParentCommand());
			_otherOperationsCommand = new SynchronizationCommand(SynchronizationActionType.OtherOperations, ComparisonType.SourceFolder, ComparisonType.None, GetParentCommand());
			_refreshRepositoryCommand = new SynchronizationCommand(SynchronizationActionType.RefreshRepository, ComparisonType.SourceFolder, ComparisonType.None, GetParentCommand());

			commands.Add(_compareCommand);
			commands.Add(_synchronizeCommand);
			commands.Add(_refreshRepositoryCommand);
			commands.Add(_synchronizeDataCommand);
			commands.Add(_checkinCommand);
			commands.Add(_otherOperationsCommand);
		}
		protected override async Task ExecuteProgramCode(SynchronizationActionParams actionParams)
		{
			// The preview is awaited first; ScriptFolderChanges and the script change pair are
			// then both read from the same OperationManResult.
			await OperationManResult.GetAllChangesPreviewAsync();
			var scripts = await OperationManResult.GetScriptChangeAsync();

			DeleteNullData(OperationManResult.ScriptFolderChanges);
			// Item1 is the revision item list that CleanupChanges appends to; Item2 holds the
			// comparison objects whose data files get deleted.
			CleanupChanges(scripts.Item1, scripts.Item2);
		}
		/// <summary>
		/// Only changes whose key is in SourceFolderDataObjects are examined, and the database
		/// table is read with the indexer on that key. When the two tables differ, the folder data
		/// file is emptied and, unless the target is a NullDataDbTable, the change's comparison
		/// object is cleared.
		/// </summary>
		private void DeleteNullData(IEnumerable<Pair> scriptChanges)
		{
			foreach (var change in scriptChanges)
			{
				var k = ComparisonUtils.GetObjectKey(change, GetArguments().GetSchemaNameConverter());

				IDbTable dbTable;

				if (GetArguments().SourceFolderDataObjects.TryGetValue(k, out dbTable))
				{
					var result = ComparisonUtils.IsEqual(GetArguments().DatabaseDataObjects[k], dbTable);
					if (!result)
					{
						RemoveData(dbTable);
						
						// With no comparison object or no target, the left side is null, which
						// also differs from the string, so SetComparisonObject(null) still runs.
						if (change.GetComparisonObject()?.Target?.ObjectType != "NullDataDbTable")
							change.SetComparisonObject(null);
					}
				}
			}
		}
		/// <summary>
		/// Truncates rather than deletes, leaving a zero-length file in place; returns false when
		/// there is no data file path or the file is missing.
		/// </summary>
		private bool RemoveData(IDbObject table)
		{
			var dataFilePath = ScriptFolderUtils.GetDataFile(table.ModelInfo.Location.Moniker);
			if (!string.IsNullOrEmpty(dataFilePath) && File.Exists(dataFilePath))
			{
				File.WriteAllText(dataFilePath, string.Empty);
				return true;
			}
			else
				return false;

		}

		/// <summary>
		/// Each comparison object's key is looked up by indexer in SourceFolderDataObjects to find
		/// its data file. An existing file is deleted, its delete revision item is appended to
		/// list, and its directory is pushed to the front of directories, so the most recent one
		/// comes first when they are passed to CleanupScriptFolder.
		/// </summary>
		private void CleanupChanges(IList<IRevisionItem> list, IEnumerable<ComparisonObjectProperties> st)
		{
			LinkedList<string> directories = new LinkedList<string>();
			foreach (ComparisonObjectProperties item in st)
			{
				var path = ScriptFolderUtils.GetDataFile(GetArguments().SourceFolderDataObjects[ComparisonUtils.GetObjectKey(item, GetArguments().GetSchemaNameConverter())].ModelInfo.Location.Moniker);
				if (!string.IsNullOrEmpty(path) && File.Exists(path))
				{
					File.Delete(path);
					directories.AddFirst(Path.GetDirectoryName(path));
					list.Add(VersionControlUtils.CreateRevisionItem(RevisionItemType.File, ChangeType.Delete, null, path, null));
				}
			}

			foreach (var path in ScriptFolderUtils.CleanupScriptFolder(SourceControlModel.Options.SourceFolderPath, directories))
				list.Add(VersionControlUtils.CreateRevisionItem(RevisionItemType.Folder, ChangeType.Delete, null, path, null));
		}
	}
}
