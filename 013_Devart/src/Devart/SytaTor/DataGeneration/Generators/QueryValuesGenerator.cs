using System;
using System.Collections.Generic;
using System.Data;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Options;

namespace Devart.SytaTor.DataGeneration.Generators
{
	/// <summary>
	/// Values picked at random from the first column of a query's rows (unique ones each once); the query runs once, at the
	/// first value.
	/// </summary>
	public class QueryValuesGenerator : DataGenerator<object>
	{
		private List<object> values;

		public QueryValuesGenerator(QueryValuesGeneratorOptions options)
			: base(options)
		{
		}

		protected QueryValuesGenerator(IGeneratorOptions options)
			: base(options)
		{
		}

		protected virtual IDataConnectionSupport ConnectionSupport
		{
			get { return ((QueryValuesGeneratorOptions)Options).ConnectionSupport; }
		}

		/// <summary>
		/// The query that gives the values.
		/// </summary>
		protected virtual string GetQuery()
		{
			return ((QueryValuesGeneratorOptions)Options).Query;
		}

		protected override object GenerateNextRandom(IDgContext context)
		{
			if (values == null)
				values = ReadValues();
			if (!IsUniqueMode)
				return values[Random.Next(values.Count)];
			// Unique values are drawn without putting back, so each of them comes up however many there are.
			if (values.Count == 0)
				ThrowCollisionException();
			int index = Random.Next(values.Count);
			object value = values[index];
			values[index] = values[values.Count - 1];
			values.RemoveAt(values.Count - 1);
			return value;
		}

		private List<object> ReadValues()
		{
			IList<string> errors = ((GeneratorOptions)Options).Validate();
			if (errors.Count > 0)
				throw new InvalidOperationException(errors[0]);
			if (ConnectionSupport == null)
				throw new InvalidOperationException(string.Format("Column '{0}' has no connection to read its values from.", Options.Column?.Name));
			List<object> read = new List<object>();
			using (IDbCommand command = ConnectionSupport.CreateCommand())
			{
				command.CommandText = GetQuery();
				using (IDataReader reader = command.ExecuteReader())
				{
					while (reader.Read())
						read.Add(reader.GetValue(0));
				}
			}
			if (read.Count == 0)
				throw new InvalidOperationException(string.Format("The values of column '{0}' are read from no rows.", Options.Column?.Name));
			return read;
		}
	}
}
