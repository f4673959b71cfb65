/*
 * A MySQL bigint generator with no logic of its own: values come from IntegralGeneratorBase<long>,
 * and the attributes register it as a base generator for bigint columns under '.*' table and
 * column patterns at priority 1. BigIntegerGeneratorOptions holds its settings and
 * MinMaxGeneratorView edits them.
 */
using System;
using Devart.Common;
using Devart.SytaTor.DataGeneration;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Options;
using Devart.SytaTor.DataGeneration.Generators;
using Devart.SytaTor.DataGeneration.Views;
using Devart.SytaTor.Repository;
using System.Runtime.InteropServices;
namespace Devart.SytaTor.DataGeneration.Generators.MySql
{
	[Guid("8ca99ddd-4774-46c9-b02f-e288dd781ed7")]
	[DgInfo(Name="GeneratorNameBigint", Description="GeneratorDescriptionBigint", ResourceSource=typeof(DataGeneratorSR), IsBaseGenerator=true)]
	[DgMatchPattern(Table=".*", Column=".*", Priority=1)]
	[DgOptionsType(typeof(BigIntegerGeneratorOptions))]
	[DgOptionView(typeof(MinMaxGeneratorView))]
	[DgGeneratedType("bigint")]
	public class MySqlBigIntegerGenerator : IntegralGeneratorBase<long>
	{
		public MySqlBigIntegerGenerator(IGeneratorOptions options) : base(options)
		{

		}
	}
}
