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
			HashSet<string> types = new HashSet<string>(SupportedObjectTypes.Where(IsTypeCompared));
			StringComparer names = TargetProvider.ServerInformation != null && TargetProvider.ServerInformation.IsDatabaseNameCaseSensitive ? StringComparer.Ordinal : StringComparer.OrdinalIgnoreCase;
			List<SchemaObjectDefinition> source = SourceProvider.GetObjects().Where(o => types.Contains(o.ObjectType)).ToList();
			List<SchemaObjectDefinition> target = TargetProvider.GetObjects().Where(o => types.Contains(o.ObjectType)).ToList();
			Dictionary<string, SchemaObjectDefinition> targetByKey = new Dictionary<string, SchemaObjectDefinition>(names);
			foreach (SchemaObjectDefinition obj in target)
				targetByKey[obj.ObjectType + "\u0001" + obj.Name] = obj;
			List<IComparisonObject> result = new List<IComparisonObject>();
			foreach (SchemaObjectDefinition obj in source)
			{
				if (IsCancelRequested)
					break;
				string key = obj.ObjectType + "\u0001" + obj.Name;
				targetByKey.TryGetValue(key, out SchemaObjectDefinition match);
				targetByKey.Remove(key);
				result.Add(new SchemaComparisonObject(obj, match));
			}
			foreach (SchemaObjectDefinition obj in target.Where(o => targetByKey.ContainsKey(o.ObjectType + "\u0001" + o.Name)))
				result.Add(new SchemaComparisonObject(null, obj));
			ApplyExcludedObjects(result);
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
	}
}
