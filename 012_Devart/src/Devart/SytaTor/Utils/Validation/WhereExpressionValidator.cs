using System;
using Devart.SytaTor.Common.MySql;
using Devart.SytaTor.Compare;

namespace Devart.SytaTor.Utils.Validation
{
	/// <summary>
	/// Checks a WHERE clause expression of a table on its own server: the server runs a query of the table through
	/// the expression that reads no row, so an expression it cannot run fails with the server's error.
	/// </summary>
	public class WhereExpressionValidator
	{
		private readonly IDmlGenerator generator;

		public WhereExpressionValidator(IDmlGenerator generator)
		{
			this.generator = generator;
		}

		/// <summary>
		/// Whether the server takes the expression as the WHERE clause of the table (objectName, in schemaName);
		/// exception holds the server's error where it does not.
		/// </summary>
		public bool Validate(IDataConnectionSupport connectionSupport, string schemaName, string objectName, string expression, out Exception exception)
		{
			exception = null;
			string query = "SELECT 1 FROM " + generator.QuoteIdentifier(schemaName) + "." + generator.QuoteIdentifier(objectName) + " WHERE (" + expression + "\n) LIMIT 0";
			try
			{
				if (!connectionSupport.IsOpen)
					connectionSupport.Open();
				QueryHelper.ExecuteReader(connectionSupport, query, reader =>
				{
					while (reader.Read())
					{
					}
				});
				return true;
			}
			catch (Exception e)
			{
				exception = e;
				return false;
			}
		}
	}
}
