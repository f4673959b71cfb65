using Devart.SytaTor;
using Devart.SytaTor.Compare;
using Devart.SytaTor.Resources;
using Devart.SytaTor.SourceControl;
using Devart.SytaTor.VersionControl;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace SourceControlActions
{
	internal class Q1l : LFe
	{
		private UEQ compareSourceStep;

		private UEQ refreshFolderStep;

		private UEQ compareFolderStep;

		private UEQ synchronizeStep;

		protected override k7X Ahv()
		{
			return k7X.UpdateDf;
		}

		public Q1l(qkl pModel, wok pWC)
			: base(pModel, pWC)
		{
		}

		protected override void mh9(List<y7c> pSteps)
		{
			compareSourceStep = new UEQ(P7d.Compare, v7U.Database, v7U.SourceFolder, qF0());
			refreshFolderStep = new UEQ(P7d.RefreshRepository, v7U.DatabaseFolder, v7U.None, qF0());
			compareFolderStep = new UEQ(P7d.Compare, v7U.Database, v7U.DatabaseFolder, qF0());
			synchronizeStep = new UEQ(P7d.Synchronize, v7U.Database, v7U.DatabaseFolder, qF0());
			pSteps.Add(compareSourceStep);
			pSteps.Add(refreshFolderStep);
			pSteps.Add(compareFolderStep);
			pSteps.Add(synchronizeStep);
		}

		protected override async Task Hhw(OperationParameters actionParams)
		{
			IComparisonResult result = await TK7.DKF(UF2().woP().DbObjects, UF2().hoM().DbObjects, UF2().boy(), actionParams.GetCancellationToken(), compareSourceStep);
			// Only objects equal between database and source are compared with the folder, so
			// objects that differ from source never reach the folder.
			IComparisonResult result2 = await TK7.DKF(GetEqualSourceObjects(result), UF2().Ioh().DbObjects, UF2().boy(), actionParams.GetCancellationToken(), compareFolderStep);
			IEnumerable<km> pChecked = null;
			if (actionParams is CommitParameters checkedParams)
			{
				// When the parameters carry no checked list, the model's default selection is
				// used; other parameter types leave it null.
				pChecked = checkedParams.GetItems() ?? base.SourceControlModel.Bki();
			}
			else if (actionParams is GetLatestParameters otherCheckedParams)
			{
				pChecked = otherCheckedParams.GetItems() ?? base.SourceControlModel.dku();
			}
			lKm.AKh(result2, pChecked);
			// Tables in CoA but not in doi lose their data files; GetTable throws if a name is
			// missing from co5.
			IEnumerable<IDbTable> obj = (UF2().CoA() ?? Enumerable.Empty<string>()).Except(UF2().doi()).Select(GetTable);
			DeleteDataFiles(obj);
			// Tables in both lists; this same sequence is saved, copied and passed on, so it must
			// be built the same way for each use.
			IEnumerable<string> commonDataList = UF2().HoW().Intersect(UF2().doi());
			// The list file is rewritten only when the intersection differs in content or order
			// from the CoA list; a null CoA counts as empty.
			if (!commonDataList.SequenceEqual(UF2().CoA() ?? Enumerable.Empty<string>()))
			{
				string destinationFile = Path.Combine(base.SourceControlModel.Options.DatabaseFolderPath, "StaticData.xml");
				StaticDataListSerializationModel.Serialize(commonDataList, destinationFile);
			}
			// Synchronize writes the folder before refresh and the data copy, so copied data files
			// are not overwritten by it.
			await TK7.bKT(result2, v7U.Database, v7U.DatabaseFolder, UF2().boy(), actionParams.GetCancellationToken(), synchronizeStep);
			await TK7.vKJ(v7U.DatabaseFolder, UF2().boy(), actionParams.GetCancellationToken(), refreshFolderStep);
			await UpdateCommonDataAsync(commonDataList, pChecked, actionParams.GetCancellationToken());
		}

		private async Task UpdateCommonDataAsync(IEnumerable<string> commonDataList, IEnumerable<km> checkedObjects, CancellationToken cancellationToken)
		{
			// Files are copied one at a time; each copy waits for the previous one.
			IEnumerator<string> enumerator = commonDataList.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					string item = enumerator.Current;
					await CopyDataFile(item);
				}
			}
			finally
			{
				if (enumerator != null)
				{
					enumerator.Dispose();
				}
			}
			IEnumerator<IComparisonObject> enumerator2 = UF2().VoX()?.ComparisonObjects?.Where((IComparisonObject o) => o.State == ComparisonState.Equal)?.GetEnumerator();
			try
			{
				// VoX or its objects may be null, leaving nothing to walk.
				while (enumerator2 != null && enumerator2.MoveNext())
				{
					IComparisonObject current = enumerator2.Current;
					string key = GetObjectKey((km)current.TargetObject);
					UF2().CoA()?.Contains(key);
				}
			}
			finally
			{
				if (enumerator2 != null)
				{
					enumerator2.Dispose();
				}
			}
		}

		private void DeleteDataFiles(IEnumerable<IDbTable> tablesForRemove)
		{
			foreach (IDbTable item in tablesForRemove)
			{
				string dataFile = ScriptFolderUtils.GetDataFile(item);
				if (File.Exists(dataFile))
				{
					File.Delete(dataFile);
				}
			}
		}

		private Task CopyDataFile(string commonDataListItem)
		{
			return Task.Run(delegate
			{
				string text = ScriptFolderUtils.GetDataFile(UF2().fow[commonDataListItem]);
				if (UF2().co5.TryGetValue(commonDataListItem, out var value))
				{
					// When no data file exists yet, its expected path is used so the copy creates
					// it.
					string path = ScriptFolderUtils.GetDataFile(value) ?? ScriptFolderUtils.GetDataFilePath(value);
					Directory.CreateDirectory(Path.GetDirectoryName(path));
					// A missing source data file means the table has no data, so the target copy
					// is deleted instead.
					if (!string.IsNullOrEmpty(text) && File.Exists(text))
					{
						// File.Copy with overwrite fails on a read-only target, so the flag is
						// cleared first.
						if (File.Exists(path) && (File.GetAttributes(path) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
						{
							Devart.Shell.Common.Utils.FileUtils.ClearReadOnlyAttribute(path);
						}
						File.Copy(text, path, overwrite: true);
					}
					else if (File.Exists(path))
					{
						File.Delete(path);
					}
				}
			});
		}

		private IList<IDbObject> GetEqualSourceObjects(IComparisonResult pComparisonResult)
		{
			IList<IDbObject> list = new List<IDbObject>();
			// Skips the walk when nothing is equal; the result is then empty.
			if (pComparisonResult.EqualCount > 0)
			{
				foreach (IComparisonObject comparisonObject in pComparisonResult.ComparisonObjects)
				{
					if (comparisonObject.State == ComparisonState.Equal)
					{
						list.Add(comparisonObject.Source);
					}
				}
			}
			return list;
		}

		private IDbTable GetTable(string tableName)
		{
			return UF2().co5[tableName];
		}

		private string GetObjectKey(km pObject)
		{
			return lKm.DKW(pObject, UF2().iou());
		}
	}
}
