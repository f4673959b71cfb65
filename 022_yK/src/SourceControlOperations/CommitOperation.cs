using System.Collections.Generic;
using System.IO;
using Devart.SytaTor;
using Devart.SytaTor.Compare;
using Devart.SytaTor.SourceControl;
using Devart.SytaTor.VersionControl;
using Devart.Shell;
using zBL5;
using static SourceControlOperations.WBxP;

namespace SourceControlOperations
{
	/// <summary>
	/// Commits database changes to the source folder as an ordered list of steps.
	/// </summary>
	internal class CommitOperation : TB0Z
	{
		private nBHt _compareStep;

		private nBHt _synchronizeStep;

		private nBHt _synchronizeDataStep;

		private nBHt _checkinStep;

		private nBHt _otherOperationsStep;

		private nBHt _refreshRepositoryStep;

		public CommitOperation(nBnL model, oBhj context) : base(model, context)
		{
		}

		protected override jBTR JEMi() => jBTR.Commit;

		protected override void gEQM(List<ABTz> faQd)
		{
			_compareStep = new nBHt(gBT8.Compare, nBTU.Database, nBTU.SourceFolder, HB01());
			_synchronizeStep = new nBHt(gBT8.Synchronize, nBTU.Database, nBTU.SourceFolder, HB01());
			_synchronizeDataStep = new nBHt(gBT8.SynchronizeData, nBTU.Database, nBTU.SourceFolder, HB01());
			_checkinStep = new nBHt(gBT8.Checkin, nBTU.SourceFolder, nBTU.None, HB01());
			_otherOperationsStep = new nBHt(gBT8.OtherOperations, nBTU.SourceFolder, nBTU.None, HB01());
			_refreshRepositoryStep = new nBHt(gBT8.RefreshRepository, nBTU.SourceFolder, nBTU.None, HB01());
			// Steps are listed as compare, schema sync, repository refresh, data sync, check-in,
			// other operations; the refresh sits before the data sync.
			faQd.Add(_compareStep);
			faQd.Add(_synchronizeStep);
			faQd.Add(_refreshRepositoryStep);
			faQd.Add(_synchronizeDataStep);
			faQd.Add(_checkinStep);
			faQd.Add(_otherOperationsStep);
		}

		/// <summary>
		/// A row is reset only when its table exists in both maps and WBxP.VBxx reports a
		/// difference; RBKm[key] throws if the database map lacks that key.
		/// </summary>
		private void ResetChangedTableData(IEnumerable<TB4y> rows)
		{
			foreach (TB4y item in rows)
			{
				string key = WBxP.SBxT(item, FB0m().SBhb());
				if (FB0m().lBKQ.TryGetValue(key, out var value) && !WBxP.VBxx(FB0m().RBKm[key], value))
				{
					ClearDataFile(value);
					// Rows marked empty keep their comparison object; others lose it.
					if (item.jB4t()?.Target?.ObjectType != "NullDataDbTable")
					{
						item.uB4u(null);
					}
				}
			}
		}

		/// <summary>
		/// Returns true only when an existing data file was emptied.
		/// </summary>
		private bool ClearDataFile(IDbObject dbObject)
		{
			string dataFile = ScriptFolderUtils.GetDataFile(dbObject.ModelInfo.Location.Moniker);
			if (!string.IsNullOrEmpty(dataFile) && File.Exists(dataFile))
			{
				File.WriteAllText(dataFile, string.Empty);
				return true;
			}
			return false;
		}

		private void DeleteDataFiles(IList<IRevisionItem> revisionItems, IEnumerable<pB4P> items)
		{
			LinkedList<string> linkedList = new LinkedList<string>();
			foreach (pB4P item in items)
			{
				// The indexer throws if an item has no entry in lBKQ.
				IDbObject dbObject = FB0m().lBKQ[SBxT(item, FB0m().SBhb())];
				string dataFile = ScriptFolderUtils.GetDataFile(dbObject.ModelInfo.Location.Moniker);
				if (!string.IsNullOrEmpty(dataFile) && File.Exists(dataFile))
				{
					File.Delete(dataFile);
					// Directories are prepended, so the most recently touched comes first; one
					// directory can appear several times.
					linkedList.AddFirst(Path.GetDirectoryName(dataFile));
					revisionItems.Add(item: VersionControlUtils.CreateRevisionItem(RevisionItemType.Data, ChangeType.Deleted, null, dataFile, null));
				}
			}
			{
				foreach (string item2 in ScriptFolderUtils.CleanupScriptFolder(SourceControlModel.Options.SourceFolderPath, linkedList))
				{
					revisionItems.Add(item: VersionControlUtils.CreateRevisionItem(RevisionItemType.Directory, ChangeType.Deleted, null, item2, null));
				}
			}
		}
	}
}
