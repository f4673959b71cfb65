/*
 * A MySQL weighted-list generator whose whole behavior comes from
 * WeightedListGeneratorRegexValues. The class only attaches metadata:
 * MySqlWeightedListGeneratorRegexValuesOptions for its settings, a WeightedListView backed by
 * MySqlWeightedListOptionsViewModel, and the column types it may serve. It matches '.*' table and
 * column patterns at priority 0, one below the priority 1 of the bigint and binary base
 * generators.
 */
using System;
using Devart.SytaTor.DataGeneration;
using Devart.SytaTor.DataGeneration.Exceptions;
using Devart.SytaTor.DataGeneration.Generators;
using Devart.SytaTor.DataGeneration.GeneralGenerator;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Options;
using Devart.SytaTor.DataGeneration.Views;
using Devart.SytaTor.Repository;
using Devart.SytaTor.DataGeneration.MySql;
using Devart.SytaTor.DataGeneration.MySql.Options;
using System.Runtime.InteropServices;
namespace Devart.SytaTor.DataGeneration.Generators.MySql
{

	/// <summary>
	/// The type list covers blob, binary, integer, decimal, floating-point, date/time and text
	/// types. Compared with the single-values generator, it leaves out numeric, unumeric,
	/// timestamp, year, bit, bool, INET6, UUID and all geometry types.
	/// </summary>
	[Guid("7d87d580-2505-453a-a7b8-3eb15a7443d6")]
	[DgMatchPattern(Table=".*", Column=".*", Priority=0)]
	[DgOptionsType(typeof(MySqlWeightedListGeneratorRegexValuesOptions))]
	[DgGeneratedType("blob")]
	[DgGeneratedType("longblob")]
	[DgGeneratedType("mediumblob")]
	[DgGeneratedType("tinyblob")]
	[DgGeneratedType("varbinary")]
	[DgGeneratedType("binary")]
	[DgGeneratedType("bigint")]
	[DgGeneratedType("ubigint")]
	[DgGeneratedType("usmallint")]
	[DgGeneratedType("utinyint")]
	[DgGeneratedType("decimal")]
	[DgGeneratedType("udecimal")]
	[DgGeneratedType("float")]
	[DgGeneratedType("udouble")]
	[DgGeneratedType("double")]
	[DgGeneratedType("ufloat")]
	[DgGeneratedType("int")]
	[DgGeneratedType("mediumint")]
	[DgGeneratedType("umediumint")]
	[DgGeneratedType("smallint")]
	[DgGeneratedType("tinyint")]
	[DgGeneratedType("uint")]
	[DgGeneratedType("date")]
	[DgGeneratedType("datetime")]
	[DgGeneratedType("time")]
	[DgGeneratedType("varchar")]
	[DgGeneratedType("char")]
	[DgGeneratedType("mediumtext")]
	[DgGeneratedType("text")]
	[DgGeneratedType("longtext")]
	[DgGeneratedType("tinytext")]
	[DgOptionView(typeof(WeightedListView), ViewModelType=typeof(MySqlWeightedListOptionsViewModel))]
	public class MySqlWeightedListGeneratorRegexValues : WeightedListGeneratorRegexValues
	{
		public MySqlWeightedListGeneratorRegexValues(IGeneratorOptions options) : base(options)
		{
		}
	}
}
