using System;

namespace Devart.SytaTor
{
	public class DataConnectionEventArgs : EventArgs
	{
		public DataConnectionEventArgs(IDataConnection connection)
		{
			Connection = connection;
		}

		public IDataConnection Connection { get; }
	}
}
