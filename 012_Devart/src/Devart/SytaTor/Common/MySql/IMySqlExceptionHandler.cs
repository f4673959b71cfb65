using System;

namespace Devart.SytaTor.Common.MySql
{
	/// <summary>
	/// Tells MySQL server errors apart by their error number.
	/// </summary>
	public interface IMySqlExceptionHandler
	{
		/// <summary>
		/// Whether the error is the server refusing access (to a database, table, column, routine or privilege).
		/// </summary>
		bool IsAccessDeniedError(Exception exception);
	}
}
