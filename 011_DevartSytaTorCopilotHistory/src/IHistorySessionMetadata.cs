using System;

namespace Devart.SytaTor.Copilot.History
{
	/// <summary>
	/// Provides an object of additional chat history session information
	/// </summary>
	public interface IHistorySessionMetadata
	{
		/// <summary>
		/// Connection ID in the connection manager
		/// </summary>
		Guid ConnectionId {
			get;
		}

		/// <summary>
		/// Database name the session is associated with
		/// </summary>
		string Database {
			get;
		}
	}
}
