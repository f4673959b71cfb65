/*
 * Registers TextFileGenerator for MySQL char, varchar and text columns, and declares
 * MySqlTextFileGeneratorOptions as its options type.
 */
using System;
using System.Runtime.InteropServices;
using Devart.SytaTor.DataGeneration.Core.Common;
using Devart.SytaTor.DataGeneration.Core.Generators;
using Devart.SytaTor.DataGeneration.Generators.Base;
using Devart.SytaTor.DataGeneration.Generators.Options;
using Devart.SytaTor.DataGeneration.Options;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.MySql.Options;

namespace Devart.SytaTor.DataGeneration.Generators.MySql
{
    /// <summary>
    /// It uses the same six text types, and the same any-table, any-column pattern at priority 0,
    /// as the other text generators here.
    /// </summary>
    [DgGeneratedType("longtext")]
    [DgGeneratedType("mediumtext")]
    [DgGeneratedType("text")]
    [DgGeneratedType("tinytext")]
    [DgGeneratedType("char")]
    [DgGeneratedType("varchar")]
    [DgOptionsType(typeof(MySqlTextFileGeneratorOptions))]
    [DgMatchPattern(Column = ".*", Table = ".*", Priority = 0)]
    [Guid("bcb7cead-59bd-4b61-9453-48309952c836")]
    public class MySqlTextFileGenerator : TextFileGenerator
    {
        /// <summary>
        /// The constructor accepts TextFileGeneratorOptions rather than IGeneratorOptions and
        /// forwards it unchanged.
        /// </summary>
        public MySqlTextFileGenerator(TextFileGeneratorOptions options)
            : base(options) { }
    }
}
