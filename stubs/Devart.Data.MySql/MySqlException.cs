// Stand-in for Devart.Data.MySql.MySqlException (the maker's MySQL provider is not served): the
// server's error number in Code, the error from MySqlConnector kept as the inner exception.
using System;
using System.Data.Common;

namespace Devart.Data.MySql
{
	public class MySqlException : DbException
	{
		public MySqlException(string message, int code)
			: base(message)
		{
			Code = code;
		}

		public MySqlException(string message, int code, Exception innerException)
			: base(message, innerException)
		{
			Code = code;
		}

		/// <summary>
		/// The server's error number (1045 access denied, 1146 no such table…); 0 when the error
		/// came from the client side.
		/// </summary>
		public int Code { get; }

		public override int ErrorCode
		{
			get { return Code; }
		}

		internal static Exception Wrap(Exception exception)
		{
			MySqlConnector.MySqlException error = exception as MySqlConnector.MySqlException;
			if (error == null)
			{
				return exception;
			}
			return new MySqlException(error.Message, error.Number, error);
		}
	}
}
