/*
 * Exposes UniqueidentifierGenerator for MySQL text columns, with a name and description taken from
 * DataGeneratorSR resource keys and a pattern that matches any table and column.
 */
using System;
using System.Runtime.InteropServices;
using Devart.SytaTor.DataGeneration.Core.Common;
using Devart.SytaTor.DataGeneration.Core.Generators;
using Devart.SytaTor.DataGeneration.Generators.Base;
using Devart.SytaTor.DataGeneration.Interfaces;

namespace Devart.SytaTor.DataGeneration.Generators.MySql
{
	// Warning 0618, which is reported for uses of members marked Obsolete, is disabled from the
	// match pattern through the end of the class and restored right after it.
	[DgInfo(Name = "GeneratorNameStringUniqueidentifier", Description = "GeneratorDescriptionUniqueidentifier", ResourceSource = typeof(DataGeneratorSR))]
	[DgGeneratedType("longtext")]
	[DgGeneratedType("mediumtext")]
	[DgGeneratedType("text")]
	[DgGeneratedType("tinytext")]
	[DgGeneratedType("char")]
	[DgGeneratedType("varchar")]
#pragma warning disable 0618
	[DgMatchPattern(Column = ".*", Priority = 0, Table = ".*")]
	[Guid("d3383707-ef79-425d-afe9-cdcea4d3ff96")]
	public class MySqlStringUniqueidentifierGenerator : UniqueidentifierGenerator
	{
		/// <summary>
		/// The options pass straight to UniqueidentifierGenerator.
		/// </summary>
		public MySqlStringUniqueidentifierGenerator(IGeneratorOptions options)
			: base(options) { }
	}
#pragma warning restore 0618
}
