using System;
using System.Collections.Generic;
using System.Linq;
using Devart.Shell;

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

		protected override IList<IComparisonObject> Compare()
		{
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
			foreach (string name in names.ToList())
			{
				if (IsCancelRequested)
					break;
				string sourceName = sourceTables.FirstOrDefault(t => string.Equals(t, name, StringComparison.OrdinalIgnoreCase));
				string targetName = targetTables.FirstOrDefault(t => string.Equals(t, name, StringComparison.OrdinalIgnoreCase));
				TableRecords sourceRecords = sourceName == null ? null : source.ReadRecords(sourceName);
				TableRecords targetRecords = targetName == null ? null : target.ReadRecords(targetName);
				result.Add(new DataComparisonObject(sourceRecords, targetRecords));
			}
			ApplyExcludedObjects(result);
			return result;
		}

		/// <summary>
		/// Forgets the tables' pairing: the next run compares every table of both sides again.
		/// </summary>
		public void ClearMap()
		{
			Tables.Clear();
			Mapper.MappingDone = false;
			Mapper.ComparisonObjects = null;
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
		/// Tables are named as the databases name them, without their schema.
		/// </summary>
		public bool NeedGenerateObjectsFullName
		{
			get { return false; }
		}

		/// <summary>
		/// Compares the mapped pairs the mapping includes, each by its chosen key and columns; the tables one side
		/// has are listed as they are.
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
				TableRecords sourceRecords = mapped.Source == null ? null : mapped.ApplyMapping(source.ReadRecords(mapped.Source.TableName), true);
				TableRecords targetRecords = mapped.Target == null ? null : mapped.ApplyMapping(target.ReadRecords(mapped.Target.TableName), false);
				result.Add(new DataComparisonObject(sourceRecords, targetRecords));
			}
			ApplyExcludedObjects(result);
			return result;
		}

		protected override IComparisonObject CreateMappingObject(object source, object target)
		{
			return new DataComparisonObject((TableRecords)source, (TableRecords)target);
		}
	}
}
