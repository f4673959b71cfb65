using System;
using System.Data;

namespace Devart.SytaTor
{
	/// <summary>
	/// A query a document has run: how it ended, how long it took, and the connection it ran on.
	/// </summary>
	public class QueryExecutedEventArgs : EventArgs
	{
		public string Moniker { get; set; }

		public string FileName { get; set; }

		public string Database { get; set; }

		public string QueryText { get; set; }

		public TimeSpan Duration { get; set; }

		public ExecutionStatus Status { get; set; }

		/// <summary>
		/// Null when the run left no connection (it failed to connect).
		/// </summary>
		public IDbConnection Connection { get; set; }

		/// <summary>
		/// The document's connection: its provider picks the container of the services the listeners use.
		/// </summary>
		public IDataConnectionSupport ConnectionSupport { get; set; }
	}
}
