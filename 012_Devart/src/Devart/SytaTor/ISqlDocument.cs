using Devart.Shell;

namespace Devart.SytaTor
{
	/// <summary>
	/// A document of SQL text that runs on a connection, in a database of its server.
	/// </summary>
	public interface ISqlDocument : IDocument
	{
		string DatabaseName { get; set; }

		IDataConnectionSupport ConnectionSupport { get; set; }
	}
}
