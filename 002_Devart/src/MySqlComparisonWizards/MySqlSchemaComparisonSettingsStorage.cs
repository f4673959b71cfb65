/*
 * Schema comparison settings storage that also snapshots the MySQL schema mapping as source schema
 * names mapped to lists of target schema names, so the controller can later tell whether the
 * mapping changed.
 */
using Devart.SytaTor;
using Devart.SytaTor.Compare;
using Devart.SytaTor.Compare.Wizards;
using Devart.Shell;
using System;
using System.Collections.Generic;

namespace MySqlComparisonWizards
{
	class MySqlSchemaComparisonSettingsStorage : SchemaComparisonSettingsStorage
	{
		public IDictionary<string, IList<string>> SchemaMappings;

		public MySqlSchemaComparisonSettingsStorage(IIocContainer container)
			: base(container)
		{
		}

		public override void StoreSettings(SchemaComparison comparison)
		{
			base.StoreSettings(comparison);
			// The dictionary is reused and cleared on later calls, so it holds only the last
			// stored comparison.
			if (SchemaMappings == null)
				SchemaMappings = new Dictionary<string, IList<string>>();
			else
				SchemaMappings.Clear();
			foreach (KeyValuePair<string, IList<SchemaMappingObject>> kvp in ((MySqlSchemaComparison)comparison).SchemaMapping.MappingData.SchemasMap)
			{
				SchemaMappings.Add(kvp.Key, new List<string>());
				foreach (SchemaMappingObject item in kvp.Value)
				{
					SchemaMappings[kvp.Key].Add(item.TargetSchema);
				}
			}
		}

		public bool IsSchemaMappingEqual(IDictionary<string, IList<SchemaMappingObject>> schemasMap)
		{
			// StoreSettings must have run first, and the controller checks SchemaMappings for null
			// before calling. Target order is ignored, so stored [a, b] and current [b, a] compare
			// equal.
			if (schemasMap.Count != SchemaMappings.Count)
				return false;
			foreach (KeyValuePair<string, IList<SchemaMappingObject>> kvp in schemasMap)
			{
				if (!SchemaMappings.ContainsKey(kvp.Key) || SchemaMappings[kvp.Key].Count != kvp.Value.Count)
					return false;
				foreach (SchemaMappingObject item in kvp.Value)
				{
					if (!SchemaMappings[kvp.Key].Contains(item.TargetSchema))
						return false;
				}
			}
			return true;
		}
	}
}
