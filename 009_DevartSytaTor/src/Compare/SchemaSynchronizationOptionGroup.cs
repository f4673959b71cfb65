using System.ComponentModel;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// The options of a schema synchronization's script: besides how it is delivered, whether it names the objects
	/// with their schema before the name.
	/// </summary>
	public class SchemaSynchronizationOptionGroup : DatabaseSynchronizationOptionGroup
	{
		[DefaultValue(true)]
		public bool UseSchemaNamePrefix;
	}
}
