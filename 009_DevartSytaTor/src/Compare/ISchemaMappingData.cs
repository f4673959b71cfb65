using System;
using System.Collections.Generic;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// Which target schemas each source schema is compared with, by source schema.
	/// </summary>
	public interface ISchemaMappingData : ICloneable
	{
		IDictionary<string, IList<SchemaMappingObject>> SchemasMap { get; }
	}
}
