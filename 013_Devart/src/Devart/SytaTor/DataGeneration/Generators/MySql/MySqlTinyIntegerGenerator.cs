/*
 * Binds IntegralGeneratorBase to Int16 for MySQL tinyint. It is marked as a base generator with
 * DataGeneratorSR resource keys, MySqlTinyIntegerGeneratorOptions and a min/max view.
 */
using System;
using System.Runtime.InteropServices;
using Devart.Data.Generators.Options;
using Devart.SytaTor.DataGeneration.Core.Generators;
using Devart.SytaTor.DataGeneration.Core.Settings;
using Devart.SytaTor.DataGeneration.Generators.Base;
using Devart.SytaTor.DataGeneration.Generators.Options;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.MySql.Options;
using Devart.SytaTor.DataGeneration.Views;
using Devart.SytaTor.MySql;

namespace Devart.SytaTor.DataGeneration.Generators.MySql
{
	/// <summary>
	/// Int16 spans -32768..32767, which covers the signed TINYINT range of -128..127.
	/// MySqlUnsignedTinyIntegerGenerator uses the same element type and options class, and both
	/// match at priority 1.
	/// </summary>
	[DgGeneratedType("tinyint")]
	[DgInfo(IsBaseGenerator = true,
		Name = "GeneratorNameTinyint", Description = "GeneratorDescriptionTinyint",
		ResourceSource = typeof(DataGeneratorSR))]
	[DgMatchPattern(Column = ".*", Table = ".*", Priority = 1)]
	[DgOptionsType(typeof(MySqlTinyIntegerGeneratorOptions))]
	[DgOptionView(typeof(MinMaxGeneratorView))]
	[Guid("31d3fe37-8dc9-4944-ab5e-336aa9a2b97a")]
	public class MySqlTinyIntegerGenerator : IntegralGeneratorBase<Int16>
	{
		/// <summary>
		/// Forwards the options unchanged.
		/// </summary>
		public MySqlTinyIntegerGenerator(IGeneratorOptions options)
			: base(options)
		{
		}
	}
}
