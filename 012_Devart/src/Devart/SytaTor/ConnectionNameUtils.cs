namespace Devart.SytaTor
{
	/// <summary>
	/// How a connection is named on screen.
	/// </summary>
	public static class ConnectionNameUtils
	{
		/// <summary>
		/// The connection's own name; else its server identity (user@host:port).
		/// </summary>
		public static string GetDisplayName(IDataConnectionSupport connectionSupport)
		{
			if (connectionSupport == null)
				return string.Empty;
			string name = connectionSupport.DataConnection?.Name ?? connectionSupport.Name;
			return string.IsNullOrEmpty(name) ? connectionSupport.ServerIdentity : name;
		}
	}
}
