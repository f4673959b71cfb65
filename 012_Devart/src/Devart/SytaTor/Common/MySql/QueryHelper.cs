using System;
using System.Data;

namespace Devart.SytaTor.Common.MySql
{
	/// <summary>
	/// Runs one statement on a connection support, opening the connection when it is closed and
	/// switching to the given database first when one is named.
	/// </summary>
	public static class QueryHelper
	{
		public static void ExecuteReader(IDataConnectionSupport connectionSupport, string query, Action<IDataReader> read)
		{
			ExecuteReader(connectionSupport, query, null, read);
		}

		public static void ExecuteReader(IDataConnectionSupport connectionSupport, string query, string database, Action<IDataReader> read)
		{
			using (IDbCommand command = CreateCommand(connectionSupport, query, database))
			using (IDataReader reader = command.ExecuteReader())
			{
				read(reader);
			}
		}

		public static object ExecuteScalar(IDataConnectionSupport connectionSupport, string query, string database)
		{
			using (IDbCommand command = CreateCommand(connectionSupport, query, database))
			{
				return command.ExecuteScalar();
			}
		}

		public static int ExecuteNonQuery(IDataConnectionSupport connectionSupport, string query, string database)
		{
			using (IDbCommand command = CreateCommand(connectionSupport, query, database))
			{
				return command.ExecuteNonQuery();
			}
		}

		private static IDbCommand CreateCommand(IDataConnectionSupport connectionSupport, string query, string database)
		{
			if (!connectionSupport.IsOpen)
			{
				connectionSupport.Open();
			}
			if (!string.IsNullOrEmpty(database) && database != connectionSupport.Database)
			{
				connectionSupport.Connection.ChangeDatabase(database);
			}
			IDbCommand command = connectionSupport.CreateCommand();
			command.CommandText = query;
			return command;
		}

		public static void ExecuteReader(IDataConnectionSupport connectionSupport, string query, Action<IDataReader> read, string database)
		{
			ExecuteReader(connectionSupport, query, database, read);
		}

		/// <summary>
		/// Runs query on an existing command (its connection already set); the caller closes the reader.
		/// </summary>
		public static IDataReader ExecuteReader(IDbCommand command, string query)
		{
			command.CommandText = query;
			return command.ExecuteReader();
		}

		/// <summary>
		/// Runs query with its parameters (none when null) in database.
		/// </summary>
		public static void ExecuteReader(IDataConnectionSupport connectionSupport, string query, IDataParameter[] parameters, Action<IDataReader> read, string database)
		{
			using (IDbCommand command = CreateCommand(connectionSupport, query, database))
			{
				if (parameters != null)
				{
					foreach (IDataParameter parameter in parameters)
					{
						command.Parameters.Add(parameter);
					}
				}
				using (IDataReader reader = command.ExecuteReader())
				{
					read(reader);
				}
			}
		}

		/// <summary>
		/// Writes a line of an operation (a comparison's or synchronization's) to the SQL log, which here is the trace.
		/// </summary>
		public static void OutputTextToSqlLog(OutputMessageType messageType, string text, bool isError, IDataConnectionSupport connectionSupport)
		{
			if (isError)
				Devart.Shell.Common.Tracer.WriteErrorLine("{0}", text);
			else
				Devart.Shell.Common.Tracer.WriteInfoLine("{0}", messageType == OutputMessageType.Message ? text : messageType + ": " + text);
		}
	}
}
