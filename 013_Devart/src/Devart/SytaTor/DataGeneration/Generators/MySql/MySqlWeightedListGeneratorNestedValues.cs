/*
 * Registers WeightedListGeneratorNestedValues for MySQL numeric, date and time, binary, blob and
 * text columns, with MySqlWeightedListGeneratorNestedValuesOptions. These are edited through
 * WeightedListView and WeightedListOptionsViewModel, the same view pair the range-values variant
 * uses.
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
	/// This list includes binary, blob and text types that the range-values list lacks. It has no
	/// bit, bool, enum, set, year, timestamp, json or spatial types, and no numeric or unumeric
	/// entries.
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
	[DgGeneratedType("decimal")]
	[DgGeneratedType("datetime")]
	[DgGeneratedType("date")]
	[DgGeneratedType("ufloat")]
	[DgGeneratedType("time")]
	[DgGeneratedType("uint")]
	[DgGeneratedType("udecimal")]
	[DgGeneratedType("usmallint")]
	[DgGeneratedType("umediumint")]
	[DgGeneratedType("utinyint")]
	[DgGeneratedType("binary")]
	[DgGeneratedType("varbinary")]
	[DgGeneratedType("blob")]
	[DgGeneratedType("longblob")]
	[DgGeneratedType("mediumblob")]
	[DgGeneratedType("tinyblob")]
	[DgGeneratedType("char")]
	[DgGeneratedType("varchar")]
	[DgGeneratedType("tinytext")]
	[DgGeneratedType("text")]
	[DgGeneratedType("longtext")]
	[DgGeneratedType("mediumtext")]
	[DgMatchPattern(Column = ".*", Table = ".*", Priority = 0)]
	[DgOptionsType(typeof(MySqlWeightedListGeneratorNestedValuesOptions))]
	[DgOptionView(typeof(WeightedListView), ViewModelType = typeof(WeightedListOptionsViewModel))]
	[Guid("1001f0cc-189a-41be-b238-5c965f1b1e41")]
	public class MySqlWeightedListGeneratorNestedValues : WeightedListGeneratorNestedValues
	{
		/// <summary>
		/// The options go straight to the base constructor.
		/// </summary>
		public MySqlWeightedListGeneratorNestedValues(IGeneratorOptions options)
			: base(options)
		{
		}
	}
}
