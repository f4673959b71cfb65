using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Devart.SytaTor
{
	/// <summary>
	/// A connection being removed (a ConnectionRemoving handler may cancel the removal) or removed.
	/// </summary>
	public class DataConnectionEventArgs : CancelEventArgs
	{
		public DataConnectionEventArgs(IDataConnection connection)
		{
			Connection = connection;
		}

		public IDataConnection Connection { get; }

		public IEnumerable<IDataConnection> Connections
		{
			get { return new[] { Connection }; }
		}
	}
}
