using System;
using System.Collections.Generic;
using Devart.ComponentModel.Runtime;

namespace Devart.SytaTor.DataGeneration.Options
{
	/// <summary>
	/// The Python script of the Python generator: its main() returns the column's values (a list, a range or any
	/// iterable), which are taken in turn. A column without a script gets its type's default one.
	/// </summary>
	[Serializable]
	public class PythonGeneratorOptions : GeneratorOptions
	{
		/// <summary>
		/// A script of one main() whose body is the format's argument.
		/// </summary>
		protected const string defaultExpressionTemplate = "def main():\n    {0}\n";

		public PythonGeneratorOptions()
		{
		}

		public PythonGeneratorOptions(DgColumn column, DgSettings settings)
			: base(column, settings)
		{
		}

		public string Expression { get; set; }

		public override void Assign(DgColumn column, DgSettings settings)
		{
			base.Assign(column, settings);
			if (string.IsNullOrWhiteSpace(Expression) && column?.DataType != null)
				Expression = GetDefaultExpression(column.DataType);
		}

		/// <summary>
		/// The default script of a column type: numbers for numeric types, dates and times as text for temporal
		/// ones, words for the others.
		/// </summary>
		protected virtual string GetDefaultExpression(DgColumnType dbColumnType)
		{
			switch ((dbColumnType.Name ?? string.Empty).ToUpperInvariant())
			{
				case "TINYINT":
				case "SMALLINT":
				case "MEDIUMINT":
				case "INT":
				case "INTEGER":
				case "BIGINT":
				case "YEAR":
				case "BIT":
					return string.Format(defaultExpressionTemplate, "return range(1, 101)");
				case "DECIMAL":
				case "NUMERIC":
				case "FLOAT":
				case "DOUBLE":
					return string.Format(defaultExpressionTemplate, "return [i / 4.0 for i in range(1, 101)]");
				case "DATE":
					return string.Format(defaultExpressionTemplate, "return [\"2000-01-%02d\" % d for d in range(1, 29)]");
				case "TIME":
					return string.Format(defaultExpressionTemplate, "return [\"%02d:00:00\" % h for h in range(0, 24)]");
				case "DATETIME":
				case "TIMESTAMP":
					return string.Format(defaultExpressionTemplate, "return [\"2000-01-%02d 12:00:00\" % d for d in range(1, 29)]");
				default:
					return string.Format(defaultExpressionTemplate, "return [\"alpha\", \"river\", \"stone\", \"cloud\", \"north\"]");
			}
		}

		protected override List<ValidationResult> GetValidateResults()
		{
			List<ValidationResult> results = base.GetValidateResults();
			if (string.IsNullOrWhiteSpace(Expression))
				results.Add(ValidationResult.CreateError(string.Format("The Python script of column '{0}' is empty.", Column?.Name)));
			return results;
		}
	}
}
