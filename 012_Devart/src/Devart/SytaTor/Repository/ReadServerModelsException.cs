using System;
using System.Data.Common;

namespace Devart.SytaTor.Repository
{
	/// <summary>
	/// Reading a server's models failed; DbException is the server's error, when the server gave one.
	/// </summary>
	[Serializable]
	public class ReadServerModelsException : Exception
	{
		public ReadServerModelsException(string message, DbException dbException)
			: base(message, dbException)
		{
			DbException = dbException;
		}

		public DbException DbException { get; }

		/// <summary>
		/// The name of the reader that failed ("User", "Table"...), when it is known.
		/// </summary>
		public string ReaderName { get; set; }
	}
}
