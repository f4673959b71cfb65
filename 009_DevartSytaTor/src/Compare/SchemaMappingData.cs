/*
 * Records which target schemas each source schema maps to. Keys and targets are matched
 * case-insensitively, so repeating a Map call adds nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Devart.SytaTor.Compare
{
	public class SchemaMappingData : ISchemaMappingData
	{
		public IDictionary<string, IList<SchemaMappingObject>> SchemasMap { get; } = new Dictionary<string, IList<SchemaMappingObject>>(StringComparer.OrdinalIgnoreCase);

		public void Map(string sourceSchema, string targetSchema)
		{
			if (!SchemasMap.TryGetValue(sourceSchema, out IList<SchemaMappingObject> targets))
				SchemasMap[sourceSchema] = targets = new List<SchemaMappingObject>();
			if (!targets.Any(t => string.Equals(t.TargetSchema, targetSchema, StringComparison.OrdinalIgnoreCase)))
				targets.Add(new SchemaMappingObject(sourceSchema, targetSchema));
		}

		public object Clone()
		{
			SchemaMappingData copy = new SchemaMappingData();
			foreach (KeyValuePair<string, IList<SchemaMappingObject>> pair in SchemasMap)
				copy.SchemasMap[pair.Key] = new List<SchemaMappingObject>(pair.Value);
			return copy;
		}
	}
}
