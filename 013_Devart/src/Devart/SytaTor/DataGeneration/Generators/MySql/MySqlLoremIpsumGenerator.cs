/*
 * Makes LoremIpsumGenerator available for MySQL character and text columns, with
 * MySqlLoremIpsumGeneratorOptions as its declared options type and a pattern that matches any
 * table and column.
 */
using System;
using System.Runtime.InteropServices;
using Devart.SytaTor.DataGeneration.Core.Common;
using Devart.SytaTor.DataGeneration.Core.Generators;
using Devart.SytaTor.DataGeneration.Generators.Base;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.MySql.Options;

namespace Devart.SytaTor.DataGeneration.Generators.MySql
{
	/// <summary>
	/// The six type names are char, varchar and the four text sizes, the same set that
	/// MySqlVarcharGenerator and MySqlShuffledTextGenerator list.
	/// </summary>
	[DgGeneratedType("longtext")]
    [DgGeneratedType("mediumtext")]
    [DgGeneratedType("text")]
    [DgGeneratedType("tinytext")]
    [DgGeneratedType("char")]
    [DgGeneratedType("varchar")]
    [DgOptionsType(typeof(MySqlLoremIpsumGeneratorOptions))]
    [DgMatchPattern(Column = ".*", Priority = 0, Table = ".*")]
    [Guid("e8dfa683-6867-4baf-9598-46dd9f8275b3")]
    public class MySqlLoremIpsumGenerator : LoremIpsumGenerator
	{
        /// <summary>
        /// Options are passed through, and text creation is inherited.
        /// </summary>
        public MySqlLoremIpsumGenerator(IGeneratorOptions options)
            : base(options) { }
    }
}
