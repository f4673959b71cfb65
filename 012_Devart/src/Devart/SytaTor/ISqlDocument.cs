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

		/// <summary>
		/// Runs the text on the connection, in the database; false when a listener of the run cancelled it.
		/// </summary>
		bool Execute();
	}
}
