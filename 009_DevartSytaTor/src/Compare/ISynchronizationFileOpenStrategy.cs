using Devart.Shell;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// Opens a synchronization script file as a document under the moniker given, on the target's connection and schema.
	/// </summary>
	public interface ISynchronizationFileOpenStrategy
	{
		IDocument Open(string moniker, string fileName, IDataConnectionSupport connection, string schemaName);
	}
}
