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
	}
}
