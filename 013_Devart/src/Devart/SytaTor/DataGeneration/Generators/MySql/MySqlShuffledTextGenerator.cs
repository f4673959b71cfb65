/*
 * Makes ShuffledTextGenerator available for MySQL char, varchar and text columns, with
 * MySqlShuffledTextGeneratorOptions as the declared options type.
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
    /// These six entries and the any-table, any-column pattern at priority 0 are the same as on the
    /// other text-only generators in this folder.
    /// </summary>
    [DgGeneratedType("longtext")]
    [DgGeneratedType("mediumtext")]
    [DgGeneratedType("text")]
    [DgGeneratedType("tinytext")]
    [DgGeneratedType("char")]
    [DgGeneratedType("varchar")]
    [DgOptionsType(typeof(MySqlShuffledTextGeneratorOptions))]
    [DgMatchPattern(Column = ".*", Priority = 0, Table = ".*")]
    [Guid("e6debabb-3f68-40f0-b3e9-8a49a5665659")]
    public class MySqlShuffledTextGenerator : ShuffledTextGenerator
    {
        /// <summary>
        /// All the generation logic is in ShuffledTextGenerator, and the options pass through
        /// untouched.
        /// </summary>
        public MySqlShuffledTextGenerator(IGeneratorOptions options)
            : base(options) { }
    }
}
