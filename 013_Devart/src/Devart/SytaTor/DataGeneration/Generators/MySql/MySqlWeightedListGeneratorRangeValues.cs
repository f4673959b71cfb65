/*
 * Registers WeightedListGeneratorRangeValues for MySQL signed and unsigned numeric, date and time
 * columns, with MySqlWeightedListGeneratorRangeValuesOptions and the shared weighted-list view.
 */
using System;
using System.Runtime.InteropServices;
using Devart.SytaTor.DataGeneration.Core.Generators;
using Devart.SytaTor.DataGeneration.Core.Settings;
using Devart.SytaTor.DataGeneration.Generators.Base;
using Devart.SytaTor.DataGeneration.Generators.Options;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.MySql.Options;
using Devart.SytaTor.DataGeneration.Views;
using Devart.Data.Generators.Options;


namespace Devart.SytaTor.DataGeneration.Generators.MySql
{
	/// <summary>
	/// Only this list names numeric and unumeric. It has no char, text, binary or blob types, so
	/// for those columns the nested-values variant is the weighted-list generator that declares
	/// support.
	/// </summary>
	[DgGeneratedType("float")]
	[DgGeneratedType("tinyint")]
	[DgGeneratedType("smallint")]
	[DgGeneratedType("ubigint")]
	[DgGeneratedType("udouble")]
	[DgGeneratedType("double")]
	[DgGeneratedType("mediumint")]
	[DgGeneratedType("bigint")]
	[DgGeneratedType("int")]
	[DgGeneratedType("numeric")]
	[DgGeneratedType("decimal")]
	[DgGeneratedType("datetime")]
	[DgGeneratedType("date")]
	[DgGeneratedType("ufloat")]
	[DgGeneratedType("time")]
	[DgGeneratedType("uint")]
	[DgGeneratedType("unumeric")]
	[DgGeneratedType("udecimal")]
	[DgGeneratedType("usmallint")]
	[DgGeneratedType("umediumint")]
	[DgGeneratedType("utinyint")]
	[DgMatchPattern(Column = ".*", Priority = 0, Table = ".*")]
	[DgOptionsType(typeof(MySqlWeightedListGeneratorRangeValuesOptions))]
	[DgOptionView(typeof(WeightedListView), ViewModelType = typeof(WeightedListOptionsViewModel))]
	[Guid("d9744471-c362-47ae-a859-2f7af0647ca6")]
	public class MySqlWeightedListGeneratorRangeValues : WeightedListGeneratorRangeValues
	{
		/// <summary>
		/// Forwards the options unchanged.
		/// </summary>
		public MySqlWeightedListGeneratorRangeValues(IGeneratorOptions options)
			: base(options)
		{
		}
	}
}
