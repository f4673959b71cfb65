using System.Collections.Generic;
using System.Linq;
using Devart.SytaTor.Repository;
using Devart.SytaTor.SourceControl.Actions.Logic;

namespace Devart.SytaTor.SourceControl
{
	/// <summary>
	/// The objects of one side of a link as the built engine reads them (the database, the working copy or the base
	/// scripts), for the dependency steps of the source-control document.
	/// </summary>
	internal class SchemaMetadataRepository : ISourceControlRepository
	{
		private readonly SchemaMetadata metadata;

		public SchemaMetadataRepository(SchemaMetadata metadata)
		{
			this.metadata = metadata;
		}

		public void Fill(IProgress progress = null)
		{
			metadata.Refresh();
		}

		public IEnumerable<IDbObject> DbObjects
		{
			get { return metadata.DbObjects.Cast<IDbObject>(); }
		}

		public void Dispose()
		{
		}
	}
}
