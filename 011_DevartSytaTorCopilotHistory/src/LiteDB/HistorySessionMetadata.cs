/*
 * Holds a session's connection id and database name, settable only within the assembly.
 */
using System;

namespace Devart.SytaTor.Copilot.History.LiteDB
{
	class HistorySessionMetadata : IHistorySessionMetadata
	{
		public Guid ConnectionId { get; internal set; }

		public string Database { get; internal set; }
	}
}
