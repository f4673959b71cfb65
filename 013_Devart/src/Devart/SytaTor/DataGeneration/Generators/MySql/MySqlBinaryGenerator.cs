/*
 * A MySQL generator for binary and varbinary columns that only forwards its options to
 * BinaryGenerator; the attributes make it a base generator under '.*' table and column patterns at
 * priority 1.
 */
using System;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Options;
using Devart.SytaTor.DataGeneration.Generators;
using System.Runtime.InteropServices;
namespace Devart.SytaTor.DataGeneration.Generators.MySql
{
	[Guid("6ad798ad-e381-468e-b5a1-173fbfc43e31")]
	[DgInfo(Name="GeneratorNameBinary", Description="GeneratorDescriptionBinary", ResourceSource=typeof(DataGeneratorSR), IsBaseGenerator=true)]
	[DgMatchPattern(Table=".*", Column=".*", Priority=1)]
	[DgGeneratedType("binary")]
	[DgGeneratedType("varbinary")]
	public class MySqlBinaryGenerator : BinaryGenerator
	{
		public MySqlBinaryGenerator(IGeneratorOptions options) : base(options)
		{
		}
	}
}
