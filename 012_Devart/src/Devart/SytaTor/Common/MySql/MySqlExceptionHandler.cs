using System;
using Devart.Data.MySql;

namespace Devart.SytaTor.Common.MySql
{
	/// <summary>
	/// Reads the server's error number from a MySQL error.
	/// </summary>
	public class MySqlExceptionHandler : IMySqlExceptionHandler
	{
		/// <summary>
		/// 1044 database, 1045 login, 1142 table, 1143 column, 1227 privilege (SUPER, PROCESS...), 1370 routine access
		/// denied.
		/// </summary>
		private static readonly int[] AccessDeniedErrors = { 1044, 1045, 1142, 1143, 1227, 1370 };

		public bool IsAccessDeniedError(Exception exception)
		{
			MySqlException error = exception as MySqlException;
			return error != null && Array.IndexOf(AccessDeniedErrors, error.Code) >= 0;
		}
	}
}
