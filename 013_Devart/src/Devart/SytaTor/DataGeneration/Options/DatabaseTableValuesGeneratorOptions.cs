using System;
using System.Collections.Generic;
using System.Data;
using System.Xml.Serialization;
using Devart.ComponentModel.Runtime;

namespace Devart.SytaTor.DataGeneration.Options
{
	/// <summary>
	/// The column of another table (in DatabaseName, else the connection's database) whose values the
	/// table-values generator gives (the run's database when DatabaseName is empty). A provider says by its scripts how the table and column are found.
	/// </summary>
	[Serializable]
	public abstract class DatabaseTableValuesGeneratorOptions : GeneratorOptions
	{
		[NonSerialized]
		private IDataConnectionSupport connectionSupport;

		protected DatabaseTableValuesGeneratorOptions()
		{
		}

		protected DatabaseTableValuesGeneratorOptions(DgColumn column, DgSettings settings)
			: base(column, settings)
		{
		}

		public string DatabaseName { get; set; }

		public string TableName { get; set; }

		public string ColumnName { get; set; }

		[XmlIgnore]
		public IDataConnectionSupport ConnectionSupport
		{
			get { return connectionSupport; }
			set { connectionSupport = value; }
		}

		/// <summary>
		/// A query whose scalar is non-zero when the table exists.
		/// </summary>
		protected abstract string GetTableExistsScript();

		/// <summary>
		/// A query whose scalar is non-zero when the column exists in the table.
		/// </summary>
		protected abstract string GetColumnExistsScript();

		/// <summary>
		/// The table and column must be named; with a connection, they must exist.
		/// </summary>
		protected override List<ValidationResult> GetValidateResults()
		{
			List<ValidationResult> results = base.GetValidateResults();
			if (string.IsNullOrEmpty(TableName) || string.IsNullOrEmpty(ColumnName))
				results.Add(ValidationResult.CreateError(string.Format("The source table and column of column '{0}' are not set.", Column?.Name)));
			else if (ConnectionSupport != null)
			{
				if (!Exists(GetTableExistsScript()))
					results.Add(ValidationResult.CreateError(string.Format("The table '{0}.{1}' does not exist.", DatabaseName, TableName)));
				else if (!Exists(GetColumnExistsScript()))
					results.Add(ValidationResult.CreateError(string.Format("The table '{0}.{1}' has no column '{2}'.", DatabaseName, TableName, ColumnName)));
			}
			return results;
		}

		private bool Exists(string script)
		{
			using (IDbCommand command = ConnectionSupport.CreateCommand())
			{
				command.CommandText = script;
				return Convert.ToInt64(command.ExecuteScalar()) > 0;
			}
		}
	}
}
