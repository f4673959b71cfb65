using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Devart.ComponentModel.Runtime;

namespace Devart.SytaTor.DataGeneration.Options
{
	/// <summary>
	/// The query whose first column gives the query-values generator its values, and the connection it runs on.
	/// </summary>
	[Serializable]
	public class QueryValuesGeneratorOptions : GeneratorOptions
	{
		[NonSerialized]
		private IDataConnectionSupport connectionSupport;

		public QueryValuesGeneratorOptions()
		{
		}

		public QueryValuesGeneratorOptions(DgColumn column, DgSettings settings)
			: base(column, settings)
		{
		}

		public string Query { get; set; }

		[XmlIgnore]
		public IDataConnectionSupport ConnectionSupport
		{
			get { return connectionSupport; }
			set { connectionSupport = value; }
		}

		protected override List<ValidationResult> GetValidateResults()
		{
			List<ValidationResult> results = base.GetValidateResults();
			if (string.IsNullOrWhiteSpace(Query))
				results.Add(ValidationResult.CreateError(string.Format("The query of column '{0}' is empty.", Column?.Name)));
			return results;
		}
	}
}
