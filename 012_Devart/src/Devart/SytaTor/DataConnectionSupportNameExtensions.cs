using System.Globalization;

namespace Devart.SytaTor
{
	/// <summary>
	/// How a connection names itself where no saved connection gives it a name, and what an about box says of it.
	/// </summary>
	public static class DataConnectionSupportNameExtensions
	{
		/// <summary>
		/// The default name of its saved connection; the server it reaches otherwise.
		/// </summary>
		public static string GetDefaultName(this IDataConnectionSupport connectionSupport)
		{
			return connectionSupport.DataConnection?.GetDefaultName() ?? connectionSupport.ServerIdentity;
		}

		/// <summary>
		/// The server, its version and the current database, one to a line.
		/// </summary>
		public static string GetConnectionAboutInfo(this IDataConnectionSupport connectionSupport)
		{
			return string.Format(CultureInfo.InvariantCulture, "Server: '{0}'\r\nServer version: '{1}'\r\nDatabase: '{2}'", connectionSupport.ServerIdentity,
				connectionSupport.ServerInformation?.ServerVersion, connectionSupport.Database);
		}
	}
}
