/*
 * Binds the generic IntegralGeneratorBase to Int16 for MySQL smallint columns, with
 * SmallIntegerGeneratorOptions and a min/max view. It is marked as a base generator whose name and
 * description are resource keys tied to DataGeneratorSR.
 */
using System;
using System.Runtime.InteropServices;
using Devart.Data.Generators.Options;
using Devart.SytaTor.DataGeneration.Core.Generators;
using Devart.SytaTor.DataGeneration.Core.Settings;
using Devart.SytaTor.DataGeneration.Generators.Base;
using Devart.SytaTor.DataGeneration.Generators.Options;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Options;
using Devart.SytaTor.DataGeneration.Views;
using Devart.SytaTor.MySql;

namespace Devart.SytaTor.DataGeneration.Generators.MySql
{
	/// <summary>
	/// Int16 spans -32768..32767, the same range as a signed MySQL SMALLINT, so every storable
	/// value fits the element type. Priority 1 is higher than the 0 used by multi-type generators
	/// that also list smallint, such as MySqlQueryValuesGenerator.
	/// </summary>
	[DgGeneratedType("smallint")]
	[DgOptionsType(typeof(SmallIntegerGeneratorOptions))]
	[DgOptionView(typeof(MinMaxGeneratorView))]
	[DgInfo(IsBaseGenerator = true,
		Name = "GeneratorNameSmallInt", Description = "GeneratorDescriptionSmallInt",
		ResourceSource = typeof(DataGeneratorSR))]
	[DgMatchPattern(Column = ".*", Table = ".*", Priority = 1)]
	[Guid("af764550-746a-4a72-b9b3-37dff97b53e4")]
	public class MySqlSmallIntegerGenerator : IntegralGeneratorBase<Int16>
	{
		/// <summary>
		/// Passes the options to IntegralGeneratorBase&lt;Int16&gt; unchanged.
		/// </summary>
		public MySqlSmallIntegerGenerator(IGeneratorOptions options)
			: base(options)
		{
		}
	}
}
