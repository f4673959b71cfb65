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

		/// <summary>
		/// True once Open has run and until Close.
		/// </summary>
		bool IsOpen { get; }

		void Open();

		/// <summary>
		/// Lets go of what Open took (a database side keeps the shared connection open).
		/// </summary>
		void Close();

		IList<SchemaObjectDefinition> GetObjects();
	}
}
