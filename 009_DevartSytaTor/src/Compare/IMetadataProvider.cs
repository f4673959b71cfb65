using System.Collections.Generic;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// One side of a comparison: a database, a snapshot, a scripts folder... It reads the schema's
	/// objects with their DDL.
	/// </summary>
	public interface IMetadataProvider
	{
		StorageTypes Type { get; }

		string SchemaName { get; }

		IServerInformation ServerInformation { get; }

		void Open();

		IList<SchemaObjectDefinition> GetObjects();
	}
}
