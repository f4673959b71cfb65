/*
 * Sorts table names by which of the three name lists (HoW, doi, CoA) hold them, then maps each
 * table's versions from the database, the source folder and the database folder into up to three
 * lazily created data comparisons. Once mapping is done, it waits for the started
 * database/database-folder and folder/folder comparisons and passes everything to KrQ. The helpers
 * classify finished comparison objects into the okB, Bki and dku lists, copy or delete data files
 * in the database folder, and record newly linked names in StaticData.xml. All table dictionaries
 * and name lists come from ybQ() and are shared by these methods.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Devart.SytaTor;
using Devart.SytaTor.Compare;
using Devart.SytaTor.SourceControl;
using Devart.SytaTor.Utils;
using Devart.ComponentModel;
using Devart.Shell;
using Devart.Shell.Common.Utils;

namespace SourceControlActions
{
	internal partial class arJ : PbI
	{
		public arJ(qkl cmd, wok outputPage) : base(cmd, outputPage)
		{
		}

		/// <summary>
		/// Each comparison is created only when a change kind first reads its Value, so kinds
		/// absent from listChanges never build their comparison.
		/// </summary>
		protected override async Task Hhw(CancellationToken cancellationToken)
		{
			cancellationToken.ThrowIfCancellationRequested();
			Dictionary<string, IDbTable> databaseTables = this.ybQ().Po2;
			Dictionary<string, IDbTable> sourceFolderTables = this.ybQ().fow;
			Dictionary<string, IDbTable> databaseFolderTables = this.ybQ().co5;
			// Each name gets exactly one ChangeKind; the switch below picks which comparisons and
			// dictionaries that name needs.
			IDictionary<string, ChangeKind> listChanges = this.GetChanges();
			// Filled only by the database/source-folder comparison's error handler, from critical
			// errors that carry a comparison object.
			HashSet<string> failedObjects = new HashSet<string>();
			IMetadataProvider databaseSource = lKm.RKG(this.ybQ().VoE(), this.SourceControlModel.Link.z7W(), this.SourceControlModel.Link.Database);
			IMetadataProvider sourceFolderSource = lKm.lKP(this.ybQ().VoE(), this.SourceControlModel.Link.SourceFolderPath, this.SourceControlModel.Link.z7W().ServerInformation, this.SourceControlModel.Link.Database);
			IMetadataProvider databaseFolderSource = lKm.lKP(this.ybQ().VoE(), this.SourceControlModel.Options.DatabaseFolderPath, this.SourceControlModel.Link.z7W().ServerInformation, this.SourceControlModel.Link.Database);
			DisposableLazy<IDataComparison> dataComparisonDbSf = lKm.OKt(databaseSource, sourceFolderSource, this.ybQ(), this.SourceControlModel.Options.DataComparisonOptions, delegate(ComparisonErrorAddedEventArgs e)
			{
				if (e.IsCritical && e.ComparisonObject != null)
				{
					failedObjects.Add(lKm.TKH(e.ComparisonObject, this.ybQ().iou()));
				}
			});
			// Errors from this comparison and from the folder/folder one below are not collected
			// into failedObjects.
			DisposableLazy<IDataComparison> dataComparisonDbDf = lKm.OKt(databaseSource, databaseFolderSource, this.ybQ(), this.SourceControlModel.Options.DataComparisonOptions, null);
			DisposableLazy<IDataComparison> dataComparisonDfSf = lKm.OKt(sourceFolderSource, databaseFolderSource, this.ybQ(), this.SourceControlModel.Options.DataComparisonOptions, null);
			using (IEnumerator<KeyValuePair<string, ChangeKind>> enumerator = listChanges.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					KeyValuePair<string, ChangeKind> change = enumerator.Current;
					try
					{
						cancellationToken.ThrowIfCancellationRequested();
						// Indexer lookups throw KeyNotFoundException when a table is absent;
						// lookups that tolerate absence use GetValueOrDefault and let MapTables
						// clone the other side.
						switch (change.Value)
						{
						case ChangeKind.RemoteUnlinked:
							this.MapTables(dataComparisonDbDf.Value, databaseTables[change.Key], databaseFolderTables[change.Key], SchemaVictim.Target, false);
							// Target is null, so MapTables skips the schema check and pairs the
							// database-folder table with a clone of itself; None cannot throw
							// here.
							this.MapTables(dataComparisonDfSf.Value, databaseFolderTables[change.Key], null, SchemaVictim.None, false);
							break;
						case ChangeKind.LocalLinked:
							this.MapTables(dataComparisonDbSf.Value, databaseTables[change.Key], sourceFolderTables.GetValueOrDefault(change.Key, null), SchemaVictim.Target, false);
							break;
						case ChangeKind.LocalUnlinked:
							this.MapTables(dataComparisonDfSf.Value, databaseFolderTables[change.Key], sourceFolderTables[change.Key], SchemaVictim.Source, false);
							this.MapTables(dataComparisonDbDf.Value, null, databaseFolderTables[change.Key], SchemaVictim.None, false);
							break;
						case ChangeKind.RemoteLinked:
							this.MapTables(dataComparisonDbSf.Value, databaseTables.GetValueOrDefault(change.Key, null), sourceFolderTables[change.Key], SchemaVictim.Source, false);
							break;
						// The database-folder table may be missing, in which case both mappings
						// below pair the present side with a clone.
						case ChangeKind.BothLinked:
						{
							IDbTable matchingObject = databaseFolderTables.GetValueOrDefault(change.Key, null);
							this.MapTables(dataComparisonDbDf.Value, databaseTables[change.Key], matchingObject, SchemaVictim.Target, false);
							// Only this mapping asks to exclude unchanged files, and MapTables
							// honours that only when both tables exist and their schemas agree.
							this.MapTables(dataComparisonDfSf.Value, matchingObject, sourceFolderTables[change.Key], SchemaVictim.Source, true);
							break;
						}
						}
						continue;
					}
					catch (KeyNotFoundException exception)
					{
						// Rethrows with membership diagnostics, so the first missing key ends the
						// whole loop.
						this.ThrowKeyNotFound(change.Key, change.Value, exception);
						continue;
					}
				}
			}
			cancellationToken.ThrowIfCancellationRequested();
			// The database/source-folder comparison is left out, and only comparisons already
			// created by the loop are awaited; the query is lazy and is re-evaluated on each
			// enumeration.
			IEnumerable<IDataComparison> startedComparisons = from c in MiscUtils.Collect<DisposableLazy<IDataComparison>>(new DisposableLazy<IDataComparison>[]
			{
				dataComparisonDbDf,
				dataComparisonDfSf
			})
			where ((Lazy<IDataComparison>)c).IsValueCreated
			select ((Lazy<IDataComparison>)c).Value;
			// Cancelling the token while waiting calls Cancel on every started comparison;
			// disposing the registration stops that once the wait ends.
			using (cancellationToken.Register(delegate()
			{
				startedComparisons.ForEach(delegate(IDataComparison c)
				{
					c.Cancel();
				});
			}))
			{
				await Task.WhenAll(from c in startedComparisons
				select mKX.oKe(c));
			}
			await this.KrQ(dataComparisonDbDf, dataComparisonDfSf, dataComparisonDbSf, listChanges, failedObjects, cancellationToken);
		}

		/// <summary>
		/// Reports which of the three table dictionaries and the three name lists contain the name,
		/// to show why the lookup for the given status failed.
		/// </summary>
		private void ThrowKeyNotFound(string name, ChangeKind status, KeyNotFoundException inner)
		{
			bool loadedSharedObjects = this.ybQ().Po2.ContainsKey(name);
			bool loadedLinked = this.ybQ().co5.ContainsKey(name);
			bool linkedData = this.ybQ().fow.ContainsKey(name);
			bool linkedDB = this.ybQ().HoW().Any((string t) => t == name);
			bool linkedSource = this.ybQ().CoA().Any((string t) => t == name);
			bool linkedRemote = this.ybQ().doi().Any((string t) => t == name);
			throw new KeyNotFoundException(string.Format("The key {0} not found. Status {1} ", name, status) + string.Format("Contained in Maps Db:{0} df:{1}, sf:{2},", loadedSharedObjects, loadedLinked, linkedData) + string.Format("Contained in lists Db:{0}, df{1}, sf{2}", linkedDB, linkedSource, linkedRemote), inner);
		}

		/// <summary>
		/// deleteDataFiles is created only on first Add, so LinkStaticData can tell whether any
		/// name was collected.
		/// </summary>
		private void ClassifyDataComparison(IDataComparisonObject comparisonObject, Lazy<List<string>> deleteDataFiles)
		{
			// GetDataState reports a mismatch against a NullDataDbTable as MissingInTarget, so
			// that case falls through to the record counts instead.
			if (GetDataState(comparisonObject) == ComparisonState.Mismatch)
			{
				string objectName = lKm.TKH(comparisonObject, this.ybQ().iou());
				if (this.ybQ().Po2.ContainsKey(objectName))
				{
					deleteDataFiles.Value.Add(objectName);
				}
				this.CopyDataFile(comparisonObject);
				return;
			}
			bool hasEqual = comparisonObject.GetRecordsCount(ComparisonState.Equal) > 0L;
			bool hasMissingInSource = comparisonObject.GetRecordsCount(ComparisonState.MissingInSource) > 0L;
			bool hasMissingInTarget = comparisonObject.GetRecordsCount(ComparisonState.MissingInTarget) > 0L;
			bool hasMismatch = comparisonObject.GetRecordsCount(ComparisonState.Mismatch) > 0L;
			// Example: Equal=5 with all else 0 gives RemoteChangedLocalUnlinked; Equal=0 and
			// MissingInSource=3 only gives LocalChanged; Equal=5 and MissingInSource=3 gives
			// BothChanged.
			bool hasChanges = hasMissingInTarget || hasMismatch;
			// With no equal records, rows missing only in the source still count as a one-sided
			// local change rather than a conflict.
			if (hasEqual ? (hasMissingInSource || hasChanges) : hasChanges)
			{
				this.SourceControlModel.okB().Add(new Pp(comparisonObject, Devart.SytaTor.SourceControl.SourceControlComparisonState.BothChanged, null, null));
				return;
			}
			if (hasEqual)
			{
				this.SourceControlModel.Bki().Add(new Pp(comparisonObject, Devart.SytaTor.SourceControl.SourceControlComparisonState.RemoteChangedLocalUnlinked, null, null));
				return;
			}
			this.SourceControlModel.dku().Add(new Pp(comparisonObject, Devart.SytaTor.SourceControl.SourceControlComparisonState.LocalChanged, null, null));
		}

		/// <summary>
		/// Makes the database-folder data file mirror the source-folder one: copies it over when it
		/// exists, otherwise deletes the database-folder file.
		/// </summary>
		private void CopyDataFile(IComparisonObject comparisonObject)
		{
			// Skipped for excluded objects, for non-mismatch states and when the target is a
			// NullDataDbTable.
			if (comparisonObject.IncludeInComparison && comparisonObject.State == ComparisonState.Mismatch && comparisonObject.Target.ObjectType != "NullDataDbTable")
			{
				string objectName = lKm.TKH(comparisonObject, this.ybQ().iou());
				IDbTable tableInDb;
				// Nothing happens for tables absent from the database-folder dictionary; the
				// source-folder lookup below uses the indexer and throws if the name is missing
				// there.
				if (this.ybQ().co5.TryGetValue(objectName, out tableInDb))
				{
					string dataFileInSource = ScriptFolderUtils.GetDataFile(this.ybQ().fow[objectName]);
					// Falls back to the computed path when the table has no data file yet, so a
					// first copy has a destination.
					string dataFileInDb = ScriptFolderUtils.GetDataFile(tableInDb) ?? ScriptFolderUtils.GetDataFilePath(tableInDb);
					if (File.Exists(dataFileInSource))
					{
						string directory = Path.GetDirectoryName(dataFileInDb);
						if (!Directory.Exists(directory))
						{
							Directory.CreateDirectory(directory);
						}
						File.Copy(dataFileInSource, dataFileInDb, true);
						return;
					}
					if (File.Exists(dataFileInDb))
					{
						File.Delete(dataFileInDb);
						return;
					}
				}
			}
		}

		/// <summary>
		/// Does nothing when no name was collected; otherwise adds each name to the link and the
		/// CoA list, calls RIn, and rewrites StaticData.xml from the whole CoA list.
		/// </summary>
		private void LinkStaticData(Lazy<List<string>> deleteDataFiles)
		{
			if (!deleteDataFiles.IsValueCreated)
			{
				return;
			}
			foreach (string linkedObject in deleteDataFiles.Value)
			{
				this.SourceControlModel.Link.LinkedData.Add(linkedObject);
				this.ybQ().CoA().Add(linkedObject);
			}
			((HIK)IocContainerExtentions.Resolve<ISourceControlService>(ServiceManager.Container)).RIn();
			string path = Path.Combine(this.SourceControlModel.Options.DatabaseFolderPath, "StaticData.xml");
			StaticDataListSerializationModel.Serialize(this.ybQ().CoA(), path);
		}

		/// <summary>
		/// At least one table must be non-null; a missing side is replaced by a wrapped clone of
		/// the other before mapping.
		/// </summary>
		private void MapTables(IDataComparison comparison, IDbTable source, IDbTable target, SchemaVictim victim, bool excludeIfEmpty = false)
		{
			Argument.VerifyNotNull<IDbTable>(source ?? target, "source AND target");
			// Only pairs with both sides present go through lKm.TKV; when it returns false, the
			// side named by victim is replaced with a wrapped clone of the opposite side.
			if (source != null && target != null && !lKm.TKV(source, target))
			{
				// A replaced side cannot have meaningful data-file equality, so exclusion is
				// turned off.
				excludeIfEmpty = false;
				switch (victim)
				{
				case SchemaVictim.Source:
					source = new fKQ((IDbTable)target.CloneTo(null));
					break;
				case SchemaVictim.Target:
					target = new fKQ((IDbTable)source.CloneTo(null));
					break;
				// Both sides become the same clone of the target.
				case SchemaVictim.Both:
					source = new fKQ((IDbTable)target.CloneTo(null));
					target = source;
					break;
				// None is valid only when one side is null, because the check above is then
				// skipped.
				default:
					throw new InvalidOperationException("Schema is not consitent and no victim is chosen");
				}
			}
			// Example: a null database-folder table in the BothLinked case turns exclusion off
			// even though true was passed.
			excludeIfEmpty = (excludeIfEmpty && source != null && target != null);
			IDbTable source2 = source ?? new fKQ((IDbTable)target.CloneTo(null));
			// source2 is never null here, so this clone cannot fail on a null source.
			IDbTable target2 = target ?? new fKQ((IDbTable)source2.CloneTo(null));
			IComparisonObject comparisonObject = comparison.Mapper.MapComparisonObject(source2, target2, false);
			if (excludeIfEmpty)
			{
				comparisonObject.IncludeInComparison = !AreDataFilesEqual(comparisonObject);
			}
		}

		/// <summary>
		/// Two missing files count as equal, one missing counts as different, and two present files
		/// are compared by content.
		/// </summary>
		private static bool AreDataFilesEqual(IComparisonObject comparisonObject)
		{
			string dataFileInSource = ScriptFolderUtils.GetDataFile(comparisonObject.Source.ModelInfo.Location.Moniker);
			string dataFileInDb = ScriptFolderUtils.GetDataFile(comparisonObject.Target.ModelInfo.Location.Moniker);
			bool sourceFileExists = File.Exists(dataFileInSource);
			bool dbFileExists = File.Exists(dataFileInDb);
			if (sourceFileExists != dbFileExists)
			{
				return false;
			}
			if (!sourceFileExists)
			{
				return true;
			}
			return FileUtils.AreFilesEqual(dataFileInSource, dataFileInDb);
		}

		/// <summary>
		/// Only LocalUnlinked, RemoteUnlinked and BothLinked are conflict kinds; any other kind
		/// throws, and a name absent from listChanges throws KeyNotFoundException.
		/// </summary>
		private Devart.SytaTor.SourceControl.SourceControlComparisonState GetConflictState(IDictionary<string, ChangeKind> listChanges, IComparisonObject comparisonMapping)
		{
			string name = lKm.TKH(comparisonMapping, this.ybQ().iou());
			switch (listChanges[name])
			{
			case ChangeKind.LocalUnlinked:
				return Devart.SytaTor.SourceControl.SourceControlComparisonState.RemoteChangedLocalUnlinked;
			case ChangeKind.RemoteUnlinked:
				return Devart.SytaTor.SourceControl.SourceControlComparisonState.LocalChangedRemoteUnlinked;
			case ChangeKind.BothLinked:
				return Devart.SytaTor.SourceControl.SourceControlComparisonState.BothChanged;
			default:
				throw new InvalidOperationException(string.Format("{0} - not a conflict state", listChanges[name]));
			}
		}

		private IDictionary<string, ChangeKind> GetChanges()
		{
			// The diagnostic message labels HoW as Db, CoA as df and doi as sf; names in both HoW
			// and doi are BothLinked.
			IEnumerable<string> bothLinkedNames = this.ybQ().HoW().Intersect(this.ybQ().doi());
			IEnumerable<string> localLinkedNames = this.ybQ().HoW().Except(this.ybQ().CoA()).Except(bothLinkedNames);
			IEnumerable<string> localUnlinkedNames = this.ybQ().CoA().Except(this.ybQ().HoW());
			IEnumerable<string> remoteLinkedNames = this.ybQ().doi().Except(this.ybQ().CoA()).Except(bothLinkedNames);
			IEnumerable<string> remoteUnlinkedNames = this.ybQ().CoA().Except(this.ybQ().doi());
			// Leaves CoA names that are in doi but not HoW; names in CoA but in neither HoW nor
			// doi stay RemoteUnlinked, and the next line then removes nothing.
			localUnlinkedNames = localUnlinkedNames.Except(remoteUnlinkedNames);
			remoteUnlinkedNames = remoteUnlinkedNames.Except(localUnlinkedNames);
			// The five sets are disjoint, so ToDictionary sees no duplicates. Example:
			// HoW={t1,t2}, doi={t2,t3}, CoA={t3,t4} gives t1 LocalLinked, t2 BothLinked, t3
			// LocalUnlinked, t4 RemoteUnlinked.
			return localLinkedNames.Select((string name) => new ValueTuple<string, ChangeKind>(name, ChangeKind.LocalLinked)).Concat(localUnlinkedNames.Select((string name) => new ValueTuple<string, ChangeKind>(name, ChangeKind.LocalUnlinked))).Concat(remoteLinkedNames.Select((string name) => new ValueTuple<string, ChangeKind>(name, ChangeKind.RemoteLinked))).Concat(remoteUnlinkedNames.Select((string name) => new ValueTuple<string, ChangeKind>(name, ChangeKind.RemoteUnlinked))).Concat(bothLinkedNames.Select((string name) => new ValueTuple<string, ChangeKind>(name, ChangeKind.BothLinked))).ToDictionary((ValueTuple<string, ChangeKind> o) => o.Item1, (ValueTuple<string, ChangeKind> o) => o.Item2);
		}

		private static ComparisonState GetDataState(IComparisonObject comparisonObject)
		{
			if (comparisonObject.State == ComparisonState.Mismatch && (comparisonObject.Source.ObjectType == "NullDataDbTable" || comparisonObject.Target.ObjectType == "NullDataDbTable"))
			{
				return ComparisonState.MissingInTarget;
			}
			return comparisonObject.State;
		}

		/// <summary>
		/// Moves only the first matching entry from each of Bki and dku into okB, and calls km.q6
		/// on an entry taken from dku.
		/// </summary>
		private void MoveToConflicts(string failedObjectName)
		{
			IEnumerable<IList<km>> schemaChangeSets = MiscUtils.Collect<IList<km>>(new IList<km>[]
			{
				this.SourceControlModel.Bki(),
				this.SourceControlModel.dku()
			});
			foreach (IList<km> changes in schemaChangeSets)
			{
				km kmToSkip = changes.FirstOrDefault((km o) => lKm.DKW(o, this.ybQ().iou()) == failedObjectName);
				if (kmToSkip != null)
				{
					changes.Remove(kmToSkip);
					this.SourceControlModel.okB().Add(kmToSkip);
					if (changes == this.SourceControlModel.dku())
					{
						km.q6(kmToSkip);
					}
				}
			}
		}

		/// <summary>
		/// Result of GetChanges; each value selects which comparisons a name is mapped into.
		/// </summary>
		private enum ChangeKind
		{
			LocalLinked,
			LocalUnlinked,
			RemoteLinked,
			RemoteUnlinked,
			BothLinked
		}

		/// <summary>
		/// Which side MapTables overwrites with a clone of the other when lKm.TKV rejects a pair.
		/// </summary>
		private enum SchemaVictim
		{
			/// <summary>
			/// Allowed only when one side is null; with two present, mismatching tables it throws.
			/// </summary>
			None,
			Source,
			Target,
			Both
		}
	}
}
