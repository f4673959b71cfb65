using System;
using System.Collections.Generic;
using System.Linq;
using Devart.Shell;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// Matches the two sides' objects by kind and name (names as the target server compares them)
	/// and compares their definitions.
	/// </summary>
	public class SchemaComparison : DatabaseComparison, ISchemaComparison
	{
		public SchemaComparison(IIocContainer container)
			: base(container)
		{
		}

		protected override IOptionGroup CreateDefaultOptions()
		{
			return new SchemaComparisonOptions();
		}

		public override CompareSerializer CreateSerializer()
		{
			return new SchemaCompareSerializer(Container);
		}

		protected override IList<IComparisonObject> Compare()
		{
			// A run again (Refresh, compare after synchronization) keeps the objects the user left out of the script.
			if (Result != null)
			{
				ExcludedObjects.Clear();
				foreach (IComparisonObject obj in Result.ComparisonObjects.Where(o => o.CanIncludeInScript && !o.IncludeInScript))
					ExcludedObjects.Add(obj.GetObjectFullName());
			}
			HashSet<string> types = new HashSet<string>(SupportedObjectTypes.Where(IsTypeCompared));
			StringComparer names = TargetProvider.ServerInformation != null && TargetProvider.ServerInformation.IsDatabaseNameCaseSensitive ? StringComparer.Ordinal : StringComparer.OrdinalIgnoreCase;
			List<SchemaObjectDefinition> source = SourceProvider.GetObjects().Where(o => types.Contains(o.ObjectType)).ToList();
			List<SchemaObjectDefinition> target = TargetProvider.GetObjects().Where(o => types.Contains(o.ObjectType)).ToList();
			Dictionary<string, SchemaObjectDefinition> targetByKey = new Dictionary<string, SchemaObjectDefinition>(names);
			foreach (SchemaObjectDefinition obj in target)
				targetByKey[obj.ObjectType + "\u0001" + obj.Name] = obj;
			List<IComparisonObject> result = new List<IComparisonObject>();
			HashSet<string> unpaired = UnpairedTables(names);
			HashSet<string> excluded = ExcludedTables(names);
			Dictionary<string, string> mappedByHand = TablesMappedByHand(names);
			foreach (SchemaObjectDefinition obj in source)
			{
				if (IsCancelRequested)
					break;
				string key = obj.ObjectType + "\u0001" + obj.Name;
				if (excluded.Contains(key))
				{
					targetByKey.Remove(key);
					continue;
				}
				if (mappedByHand.TryGetValue(key, out string targetKey))
				{
					targetByKey.TryGetValue(targetKey, out SchemaObjectDefinition mappedTarget);
					targetByKey.Remove(targetKey);
					result.Add(new SchemaComparisonObject(obj, mappedTarget) { MappedSubObjects = MappedColumns(key, names) });
					continue;
				}
				if (unpaired.Contains(key))
				{
					result.Add(new SchemaComparisonObject(obj, null));
					continue;
				}
				targetByKey.TryGetValue(key, out SchemaObjectDefinition match);
				targetByKey.Remove(key);
				result.Add(new SchemaComparisonObject(obj, match) { MappedSubObjects = MappedColumns(key, names) });
			}
			foreach (SchemaObjectDefinition obj in target.Where(o => targetByKey.ContainsKey(o.ObjectType + "\u0001" + o.Name) && !excluded.Contains(o.ObjectType + "\u0001" + o.Name)))
				result.Add(new SchemaComparisonObject(null, obj));
			ApplyExcludedObjects(result);
			// An object left out shows no operation, as one the user unticks.
			foreach (SchemaComparisonObject obj in result.OfType<SchemaComparisonObject>().Where(o => o.CanIncludeInScript && !o.IncludeInScript))
				obj.Operation = SyncActions.Nothing;
			lastCompared = DateTime.Now;
			return result;
		}

		private bool IsTypeCompared(string objectType)
		{
			string option;
			switch (objectType)
			{
				case "View":
					option = "CompareViews";
					break;
				case "Procedure":
				case "Function":
					option = "CompareRoutines";
					break;
				case "Trigger":
					option = "CompareTriggers";
					break;
				case "Event":
					option = "CompareEvents";
					break;
				default:
					return true;
			}
			return !Options.IsOptionSupported(option) || Options.GetValue(option) as bool? != false;
		}

		private DateTime lastCompared = DateTime.MaxValue;

		/// <summary>
		/// How the document groups the objects: "Status", "ObjectType", "Operation", or empty for
		/// no groups.
		/// </summary>
		public string CurrentGroupType { get; set; } = "Status";

		/// <summary>
		/// The objects filter the document shows; null when nothing is filtered.
		/// </summary>
		public Devart.SytaTor.Compare.Model.FiltersCollection ObjectsFilter { get; set; }

		/// <summary>
		/// Marks the objects the objects filter leaves out (the synchronization and the report skip
		/// them) by the values the document's grid shows for them.
		/// </summary>
		public void ApplyObjectsFilter()
		{
			if (Result == null)
				return;
			System.Data.DataTable table = new System.Data.DataTable();
			foreach (string column in new[] { "SourceObject", "SourceOwner", "Status", "Operation", "TargetObject", "TargetOwner", "ObjectType" })
				table.Columns.Add(column, typeof(string));
			Dictionary<System.Data.DataRow, SchemaComparisonObject> rows = new Dictionary<System.Data.DataRow, SchemaComparisonObject>();
			foreach (SchemaComparisonObject obj in Result.ComparisonObjects.OfType<SchemaComparisonObject>())
			{
				System.Data.DataRow row = table.Rows.Add(obj.Source?.Name ?? string.Empty, obj.Source?.SchemaName ?? string.Empty, CompareUtils.GetComparisonStateName(obj.State),
					CompareUtils.GetOperationName(obj.Operation), obj.Target?.Name ?? string.Empty, obj.Target?.SchemaName ?? string.Empty, obj.ObjectType);
				rows.Add(row, obj);
			}
			ISet<System.Data.DataRow> kept = ObjectsFilter == null ? null : ObjectsFilter.Select(table);
			foreach (KeyValuePair<System.Data.DataRow, SchemaComparisonObject> pair in rows)
				pair.Value.ExcludedByFilter = kept != null && !kept.Contains(pair.Key);
		}

		public void ResetObjectsFilter()
		{
			if (Result == null)
				return;
			foreach (SchemaComparisonObject obj in Result.ComparisonObjects.OfType<SchemaComparisonObject>())
				obj.ExcludedByFilter = false;
		}

		/// <summary>
		/// The DDL of one side of the object, as that side gives it.
		/// </summary>
		public string GetDdlText(SchemaComparisonObject comparisonObject, bool isSource)
		{
			return isSource ? comparisonObject.SourceText : comparisonObject.TargetText;
		}

		/// <summary>
		/// The object types of the comparison: those of its result when it has run (and
		/// fromResult), else those it compares.
		/// </summary>
		public IEnumerable<string> GetObjectTypes(bool fromResult)
		{
			if (fromResult && Result != null)
				return Result.ComparisonObjects.Select(o => o.ObjectType).Distinct().ToList();
			return SupportedObjectTypes.Where(IsTypeCompared).ToList();
		}

		/// <summary>
		/// The side that is a project, or null.
		/// </summary>
		public MetadataProviders.ProjectMetadataProvider ProjectProvider
		{
			get { return SourceProvider as MetadataProviders.ProjectMetadataProvider ?? TargetProvider as MetadataProviders.ProjectMetadataProvider; }
		}

		/// <summary>
		/// The project's file was written after the comparison read it.
		/// </summary>
		public bool IsProjectModified
		{
			get
			{
				string path = ProjectProvider?.Project?.ProjectPath;
				return !string.IsNullOrEmpty(path) && System.IO.File.Exists(path) && System.IO.File.GetLastWriteTime(path) > lastCompared;
			}
		}

		/// <summary>
		/// The comparison has no result for its sides yet.
		/// </summary>
		public bool NeedRefresh
		{
			get { return Result == null; }
		}

		/// <summary>
		/// What the target's objects depend on; this comparison does not work it out.
		/// </summary>
		public object TargetDependencies
		{
			get { return null; }
		}

		/// <summary>
		/// The tables of both sides paired by name (as the target server compares names), then those of one side;
		/// the mapping the table mapping page shows. ReloadObjectDefinition reads the sides again; otherwise a mapping
		/// already made is kept.
		/// </summary>
		public void Map(ResetMapType resetMapType)
		{
			if (resetMapType == ResetMapType.None && Mapper.MappingDone && Mapper.ComparisonObjects != null)
				return;
			SourceProvider.Open();
			TargetProvider.Open();
			StringComparer names = TargetProvider.ServerInformation != null && TargetProvider.ServerInformation.IsDatabaseNameCaseSensitive ? StringComparer.Ordinal : StringComparer.OrdinalIgnoreCase;
			List<SchemaObjectDefinition> source = SourceProvider.GetObjects().Where(o => o.ObjectType == "Table").ToList();
			List<SchemaObjectDefinition> target = TargetProvider.GetObjects().Where(o => o.ObjectType == "Table").ToList();
			List<IComparisonObject> mapping = new List<IComparisonObject>();
			foreach (SchemaObjectDefinition obj in source)
				mapping.Add(CreateMappingObject(obj, target.FirstOrDefault(t => names.Equals(t.Name, obj.Name))));
			foreach (SchemaObjectDefinition obj in target.Where(t => !source.Any(s => names.Equals(s.Name, t.Name))))
				mapping.Add(CreateMappingObject(null, obj));
			Mapper.ComparisonObjects = mapping;
			Mapper.MappingDone = true;
		}

		/// <summary>
		/// Maps the tables anew, forgetting the pairs the user split.
		/// </summary>
		public void Remap(ResetMapType resetMapType)
		{
			Mapper.MappingDone = false;
			Mapper.ComparisonObjects = null;
			Map(resetMapType);
		}

		/// <summary>
		/// A mapping's pair, its columns paired by name.
		/// </summary>
		protected override IComparisonObject CreateMappingObject(object source, object target)
		{
			SchemaComparisonObject pair = new SchemaComparisonObject((SchemaObjectDefinition)source, (SchemaObjectDefinition)target);
			pair.MapColumnsByName();
			return pair;
		}

		/// <summary>
		/// The column pairs the mapping keeps for the source's table of the key (kind and name); null without a
		/// mapping, where the columns are compared by name.
		/// </summary>
		private IList<SchemaComparisonObject> MappedColumns(string key, StringComparer names)
		{
			if (!Mapper.MappingDone || Mapper.ComparisonObjects == null)
				return null;
			return Mapper.ComparisonObjects.OfType<SchemaComparisonObject>().FirstOrDefault(o => o.Source != null && o.Target != null && names.Equals(o.ObjectType + "\u0001" + o.Source.Name, key))?.MappedSubObjects;
		}

		/// <summary>
		/// The keys (kind and name) of the tables both sides have that the mapping split into two unpaired sides.
		/// </summary>
		private HashSet<string> UnpairedTables(StringComparer names)
		{
			HashSet<string> unpaired = new HashSet<string>(names);
			if (!Mapper.MappingDone || Mapper.ComparisonObjects == null)
				return unpaired;
			HashSet<string> sourceOnly = new HashSet<string>(Mapper.ComparisonObjects.OfType<SchemaComparisonObject>().Where(o => o.Target == null).Select(o => o.Source.Name), names);
			foreach (SchemaComparisonObject obj in Mapper.ComparisonObjects.OfType<SchemaComparisonObject>().Where(o => o.Source == null && sourceOnly.Contains(o.Target.Name)))
				unpaired.Add(obj.ObjectType + "\u0001" + obj.Target.Name);
			return unpaired;
		}

		/// <summary>
		/// The source's tables the user paired with a target table of another name: the source's key (kind and name)
		/// to the target's.
		/// </summary>
		private Dictionary<string, string> TablesMappedByHand(StringComparer names)
		{
			Dictionary<string, string> mapped = new Dictionary<string, string>(names);
			if (!Mapper.MappingDone || Mapper.ComparisonObjects == null)
				return mapped;
			foreach (SchemaComparisonObject obj in Mapper.ComparisonObjects.OfType<SchemaComparisonObject>().Where(o => o.Source != null && o.Target != null && !names.Equals(o.Source.Name, o.Target.Name)))
				mapped[obj.ObjectType + "\u0001" + obj.Source.Name] = obj.ObjectType + "\u0001" + obj.Target.Name;
			return mapped;
		}

		/// <summary>
		/// The keys (kind and name) of the tables the mapping leaves out of the comparison.
		/// </summary>
		private HashSet<string> ExcludedTables(StringComparer names)
		{
			HashSet<string> excluded = new HashSet<string>(names);
			if (!Mapper.MappingDone || Mapper.ComparisonObjects == null)
				return excluded;
			foreach (SchemaComparisonObject obj in Mapper.ComparisonObjects.OfType<SchemaComparisonObject>().Where(o => !o.IncludeInComparison))
			{
				if (obj.Source != null)
					excluded.Add(obj.ObjectType + "\u0001" + obj.Source.Name);
				if (obj.Target != null)
					excluded.Add(obj.ObjectType + "\u0001" + obj.Target.Name);
			}
			return excluded;
		}
	}
}
