/*
 * Declares a generator for unsigned 32-bit integer columns. The attributes register it as a base
 * generator that matches any table and column at priority 1, for the generated type names "uint"
 * and "uinteger". It is configured through MySqlUnsignedIntegerGeneratorOptions and edited through
 * the min/max view.
 */
using Devart.SytaTor.DataGeneration.Generators;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.MySql.Options;
using Devart.SytaTor.DataGeneration.Views;
using Devart.SytaTor.MySql;
using System.Runtime.InteropServices;

namespace Devart.SytaTor.DataGeneration.MySql.Generators.Base
{
	[DgInfo(Name = "GeneratorNameUnsignedInt", Description = "GeneratorDescriptionUnsignedInt", IsBaseGenerator = true, ResourceSource = typeof(MySqlDataGeneratorSR))]
	[DgMatchPattern(Column = ".*", Table = ".*", Priority = 1)]
	[DgGeneratedType("uint")]
	[DgGeneratedType("uinteger")]
	[Guid("6eb8b828-b54c-46e8-ac0e-bd622ea3b0b1")]
	[DgOptionsType(typeof(MySqlUnsignedIntegerGeneratorOptions))]
	[DgOptionView(typeof(MinMaxGeneratorView))]
	public class MySqlUnsignedIntegerGenerator : IntegralGeneratorBase<uint>
	{
		/// <summary>
		/// Only passes the options on; all generating behaviour comes from
		/// IntegralGeneratorBase&lt;uint&gt;.
		/// </summary>
		public MySqlUnsignedIntegerGenerator(IGeneratorOptions options)
	   : base(options)
		{
		}
	}
}
