namespace Devart.SytaTor
{
	/// <summary>
	/// Stopping an OpenAsync that is still under way.
	/// </summary>
	public static class DataConnectionSupportOpenExtensions
	{
		/// <summary>
		/// Closes the connection, which ends an open still waiting for the server.
		/// </summary>
		public static void OpenAsyncCancel(this IDataConnectionSupport connectionSupport)
		{
			connectionSupport.Close();
		}
	}
}
