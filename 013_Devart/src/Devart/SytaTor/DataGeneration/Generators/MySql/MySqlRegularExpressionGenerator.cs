/*
 * Registers RegularExpressionGenerator for MySQL binary, numeric, date and time, enum, set, year
 * and UUID columns, including the unsigned variants, with MySqlRegularExpressionGeneratorOptions.
 * The match pattern accepts any table and column at priority 0.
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
    /// The list has no char, varchar or text types and no spatial, json or INET6 types, so this
    /// generator does not declare support for those columns.
    /// </summary>
    [DgGeneratedType("blob")]
    [DgGeneratedType("longblob")]
    [DgGeneratedType("mediumblob")]
    [DgGeneratedType("tinyblob")]
    [DgGeneratedType("time")]
    [DgGeneratedType("datetime")]
    [DgGeneratedType("varbinary")]
    [DgGeneratedType("binary")]
    [DgGeneratedType("bigint")]
    [DgGeneratedType("bit")]
    [DgGeneratedType("bool")]
    [DgGeneratedType("decimal")]
    [DgGeneratedType("double")]
    [DgGeneratedType("float")]
    [DgGeneratedType("int")]
    [DgGeneratedType("mediumint")]
    [DgGeneratedType("smallint")]
    [DgGeneratedType("timestamp")]
    [DgGeneratedType("tinyint")]
    [DgGeneratedType("date")]
    [DgGeneratedType("enum")]
    [DgGeneratedType("set")]
    [DgGeneratedType("year")]
    [DgGeneratedType("UUID")]
    [DgGeneratedType("umediumint")]
    [DgGeneratedType("uint")]
    [DgGeneratedType("udecimal")]
    [DgGeneratedType("usmallint")]
    [DgGeneratedType("ubigint")]
    [DgGeneratedType("udouble")]
    [DgGeneratedType("utinyint")]
    [DgGeneratedType("ufloat")]
    [DgOptionsType(typeof(MySqlRegularExpressionGeneratorOptions))]
    [DgMatchPattern(Column = ".*", Table = ".*", Priority = 0)]
    [Guid("920e5403-2509-4930-a278-64d68ee621c4")]
    public class MySqlRegularExpressionGenerator : RegularExpressionGenerator
    {
        /// <summary>
        /// The constructor takes the general IGeneratorOptions rather than the concrete options
        /// class and passes it to RegularExpressionGenerator unchanged.
        /// </summary>
        public MySqlRegularExpressionGenerator(IGeneratorOptions options)
            : base(options) { }
    }
}
