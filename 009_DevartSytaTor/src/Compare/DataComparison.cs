using System;
using System.Collections.Generic;
using System.Linq;
using Devart.Shell;
using Devart.SytaTor.Compare.CustomQuery;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// Matches the two databases' tables by name and, within each table both sides have, the rows by
	/// key. Both sides must be live databases.
	/// </summary>
	public class DataComparison : DatabaseComparison, IDataComparison
	{
		public DataComparison(IIocContainer container)
			: base(container)
		{
		}

		public override string[] SupportedObjectTypes
		{
			get { return new[] { "Table" }; }
		}

		/// <summary>
		/// The tables to compare; all tables of either side when empty.
		/// </summary>
		public IList<string> Tables { get; } = new List<string>();

		protected override IOptionGroup CreateDefaultOptions()
		{
			return new DataComparisonOptions();
		}

		public override CompareSerializer CreateSerializer()
		{
			return new DataCompareSerializer(Container);
		}

		IComparisonObjectMapper IDataComparison.Mapper
		{
			get { return Mapper; }
		}

		/// <summary>
		/// Compares the tables (or the mapped pairs), then ticks them again as the user left them and leaves out the objects
		/// the document excludes.
		/// </summary>
		protected override IList<IComparisonObject> Compare()
		{
			IList<IComparisonObject> result = CompareTables();
			RestoreSelection(result);
			ApplyExcludedObjects(result);
			return result;
		}

		private IList<IComparisonObject> CompareTables()
		{
			if (Mapper.MappedObjects.Count > 0)
				return CompareMapped();
			IDatabaseMetadataProvider source = SourceProvider as IDatabaseMetadataProvider;
			IDatabaseMetadataProvider target = TargetProvider as IDatabaseMetadataProvider;
			if (source == null || target == null)
				throw new InvalidOperationException("A data comparison reads two databases.");
			if (Mapper.MappingDone && Mapper.ComparisonObjects != null)
				return CompareMapped(source, target);
			IList<string> sourceTables = source.GetTableNames();
			IList<string> targetTables = target.GetTableNames();
			IEnumerable<string> names = sourceTables.Concat(targetTables.Where(t => !sourceTables.Contains(t, StringComparer.OrdinalIgnoreCase)));
			if (Tables.Count > 0)
				names = names.Where(n => Tables.Contains(n, StringComparer.OrdinalIgnoreCase));
			List<IComparisonObject> result = new List<IComparisonObject>();
			comparingTables = true;
			try
			{
				foreach (string name in names.ToList())
				{
					if (IsCancelRequested)
						break;
					string sourceName = sourceTables.FirstOrDefault(t => string.Equals(t, name, StringComparison.OrdinalIgnoreCase));
					string targetName = targetTables.FirstOrDefault(t => string.Equals(t, name, StringComparison.OrdinalIgnoreCase));
					TableRecords sourceRecords = sourceName == null ? null : source.ReadRecords(sourceName);
					TableRecords targetRecords = targetName == null ? null : target.ReadRecords(targetName);
					if (skipRequested)
					{
						skipRequested = false;
						continue;
					}
					result.Add(new DataComparisonObject(sourceRecords, targetRecords));
				}
			}
			finally
			{
				comparingTables = false;
				skipRequested = false;
			}
			return result;
		}

		/// <summary>
		/// The pairs the mapper was given: a side that is a table's rows is taken as it is, else its rows are read
		/// from that side's database.
		/// </summary>
		private IList<IComparisonObject> CompareMapped()
		{
			List<IComparisonObject> result = new List<IComparisonObject>();
			foreach (KeyValuePair<IDbObject, IDbObject> pair in Mapper.MappedObjects)
			{
				if (IsCancelRequested)
					break;
				result.Add(new DataComparisonObject(ReadRecords(pair.Key, SourceProvider), ReadRecords(pair.Value, TargetProvider)));
			}
			return result;
		}

		private static TableRecords ReadRecords(IDbObject table, IMetadataProvider provider)
		{
			if (table == null || table is TableRecords)
				return (TableRecords)table;
			IDatabaseMetadataProvider database = provider as IDatabaseMetadataProvider;
			if (database == null)
				throw new InvalidOperationException("Only a database side reads a table's rows.");
			return database.ReadRecords(table.Name);
		}

		/// <summary>
		/// The rows of a side of the mapping: a custom query's as it runs, a table's as the side's database reads them.
		/// </summary>
		private static TableRecords ReadSide(TableRecords side, IDatabaseMetadataProvider provider, string filter)
		{
			return side is DbCustomQuery query ? query.ReadRecords() : provider.ReadRecords(side.TableName, filter);
		}

		/// <summary>
		/// Forgets the tables' pairing: the next run compares every table of both sides again.
		/// </summary>
		public void ClearMap()
		{
			Tables.Clear();
			Mapper.MappingDone = false;
			Mapper.ComparisonObjects = null;
			Mapper.MappedObjects.Clear();
		}

		private Dictionary<string, DataCompareCachedObject> selectionCache;

		/// <summary>
		/// The document filter's flags (category, status, validity); saved with the document.
		/// </summary>
		public FilterState FilterState { get; set; }

		/// <summary>
		/// Whether the result grids hide the columns in which no row differs; saved with the document.
		/// </summary>
		public bool HideUnmodifiedColumns { get; set; }

		/// <summary>
		/// Whether the grid names the tables with their database: no, the tables are named as each side has them.
		/// </summary>
		public bool NeedGenerateObjectsFullName
		{
			get { return false; }
		}

		/// <summary>
		/// Keeps which kinds of rows of each table (by name and type) were included, for the next comparison to give
		/// the same tables the same marks.
		/// </summary>
		public void SetCache(Dictionary<string, DataCompareCachedObject> cache)
		{
			selectionCache = cache;
		}

		private void RestoreSelection(IList<IComparisonObject> result)
		{
			if (selectionCache == null)
				return;
			foreach (DataComparisonObject comparisonObject in result.OfType<DataComparisonObject>())
			{
				if (!comparisonObject.CanIncludeInScript || !selectionCache.TryGetValue(comparisonObject.Name + comparisonObject.ObjectType, out DataCompareCachedObject cached))
					continue;
				DataComparisonResult records = comparisonObject.ComparisonResult;
				records.GetRecordsSelection(ComparisonState.Source).AllExcluded = !cached.IncludeSource;
				records.GetRecordsSelection(ComparisonState.Different).AllExcluded = !cached.IncludeDifferent;
				records.GetRecordsSelection(ComparisonState.Target).AllExcluded = !cached.IncludeTarget;
			}
			selectionCache = null;
		}

		private volatile bool comparingTables;
		private volatile bool skipRequested;

		/// <summary>
		/// Whether a table is being compared now, which Skip leaves out.
		/// </summary>
		public bool CanSkip
		{
			get { return comparingTables; }
		}

		/// <summary>
		/// Leaves the table being compared now out of the result; the comparison goes on with the next one.
		/// </summary>
		public void Skip()
		{
			if (comparingTables)
				skipRequested = true;
		}

		/// <summary>
		/// The tables of the mapping the wizard's page shows: each pair of tables both sides have by name (the names
		/// as the target server compares them), then those one side has. ReloadObjectDefinition reads the tables
		/// again; otherwise the pairs already mapped keep their keys, columns and include marks.
		/// </summary>
		public void Map(ResetMapType resetMapType)
		{
			IDatabaseMetadataProvider source = SourceProvider as IDatabaseMetadataProvider;
			IDatabaseMetadataProvider target = TargetProvider as IDatabaseMetadataProvider;
			if (source == null || target == null)
				throw new InvalidOperationException("A data comparison reads two databases.");
			if (resetMapType == ResetMapType.None && Mapper.MappingDone && Mapper.ComparisonObjects != null)
				return;
			StringComparer names = TargetProvider.ServerInformation != null && TargetProvider.ServerInformation.IsDatabaseNameCaseSensitive ? StringComparer.Ordinal : StringComparer.OrdinalIgnoreCase;
			IList<string> sourceTables = source.GetTableNames();
			IList<string> targetTables = target.GetTableNames();
			List<IComparisonObject> mapping = new List<IComparisonObject>();
			foreach (string name in sourceTables)
			{
				string targetName = targetTables.FirstOrDefault(t => names.Equals(t, name));
				mapping.Add(new DataComparisonObject(source.ReadStructure(name), targetName == null ? null : target.ReadStructure(targetName)));
			}
			foreach (string name in targetTables.Where(t => !sourceTables.Contains(t, names)))
				mapping.Add(new DataComparisonObject(null, target.ReadStructure(name)));
			Mapper.ComparisonObjects = mapping;
			Mapper.MappingDone = true;
		}

		/// <summary>
		/// Maps the tables anew: the keys, columns and include marks chosen are forgotten.
		/// </summary>
		public void Remap(ResetMapType resetMapType)
		{
			Mapper.MappingDone = false;
			Mapper.ComparisonObjects = null;
			Map(resetMapType);
		}

		/// <summary>
		/// Compares the mapped pairs the mapping includes, each by its chosen key and columns; the tables one side
		/// has are listed as they are, and tables new since the mapping by name unless ExcludeNewAddedObjects.
		/// </summary>
		private IList<IComparisonObject> CompareMapped(IDatabaseMetadataProvider source, IDatabaseMetadataProvider target)
		{
			List<IComparisonObject> result = new List<IComparisonObject>();
			foreach (DataComparisonObject mapped in Mapper.ComparisonObjects.OfType<DataComparisonObject>().ToList())
			{
				if (IsCancelRequested)
					break;
				if (!mapped.IncludeInComparison)
					continue;
				if (Tables.Count > 0 && !Tables.Contains(mapped.Name, StringComparer.OrdinalIgnoreCase))
					continue;
				TableRecords sourceRecords = mapped.Source == null ? null : mapped.ApplyMapping(ReadSide(mapped.Source, source, mapped.SourceFilter), true);
				TableRecords targetRecords = mapped.Target == null ? null : mapped.ApplyMapping(ReadSide(mapped.Target, target, mapped.TargetFilter), false);
				DataComparisonObject compared = new DataComparisonObject(sourceRecords, targetRecords).TakeMapping(mapped);
				// A custom query's rows are compared, not written: no table takes them.
				if (mapped.Source is DbCustomQuery || mapped.Target is DbCustomQuery)
					compared.CanIncludeInScript = false;
				result.Add(compared);
			}
			if (!(Options.IsOptionSupported("ExcludeNewAddedObjects") && Equals(Options.GetValue("ExcludeNewAddedObjects"), true)))
				result.AddRange(CompareNewTables(source, target));
			return result;
		}

		/// <summary>
		/// The tables that appeared after the mapping was made (on either side, not in it), paired by name.
		/// </summary>
		private IEnumerable<IComparisonObject> CompareNewTables(IDatabaseMetadataProvider source, IDatabaseMetadataProvider target)
		{
			IList<DataComparisonObject> mapped = Mapper.ComparisonObjects.OfType<DataComparisonObject>().ToList();
			List<string> sourceTables = source.GetTableNames().Where(t => !mapped.Any(o => o.Source != null && string.Equals(o.Source.TableName, t, StringComparison.OrdinalIgnoreCase))).ToList();
			List<string> targetTables = target.GetTableNames().Where(t => !mapped.Any(o => o.Target != null && string.Equals(o.Target.TableName, t, StringComparison.OrdinalIgnoreCase))).ToList();
			foreach (string name in sourceTables)
			{
				string targetName = targetTables.FirstOrDefault(t => string.Equals(t, name, StringComparison.OrdinalIgnoreCase));
				targetTables.Remove(targetName);
				yield return new DataComparisonObject(source.ReadRecords(name), targetName == null ? null : target.ReadRecords(targetName));
			}
			foreach (string name in targetTables)
				yield return new DataComparisonObject(null, target.ReadRecords(name));
		}

		protected override IComparisonObject CreateMappingObject(object source, object target)
		{
			return new DataComparisonObject((TableRecords)source, (TableRecords)target);
		}
	}
}
