/*
 * Offers TableValuesGenerator for a wide range of MySQL column types, with
 * MySqlDatabaseTableValuesGeneratorOptions as the declared options type and a pattern that matches
 * any table and column at priority 0. Its constructor differs from most in this folder because it
 * requires DatabaseTableValuesGeneratorOptions instead of IGeneratorOptions.
 */
using System;
using System.Runtime.InteropServices;
using Devart.SytaTor.DataGeneration.Core.Common;
using Devart.SytaTor.DataGeneration.Core.Generators;
using Devart.SytaTor.DataGeneration.Generators.Base;
using Devart.SytaTor.DataGeneration.Generators.Options;
using Devart.SytaTor.DataGeneration.MySql.Options;
using Devart.SytaTor.DataGeneration.Options;

namespace Devart.SytaTor.DataGeneration.Generators.MySql
{
    // This list matches the one on MySqlQueryValuesGenerator exactly. It covers text, blob and
    // binary, date and time, signed and u-prefixed unsigned numerics, enum, set, json, the spatial
    // types, UUID and INET6. Adding a type to one list does not add it to the other, so the two
    // must be edited together to stay the same.
    [DgGeneratedType("longtext")]
    [DgGeneratedType("blob")]
    [DgGeneratedType("longblob")]
    [DgGeneratedType("mediumblob")]
    [DgGeneratedType("mediumtext")]
    [DgGeneratedType("tinytext")]
    [DgGeneratedType("tinyblob")]
    [DgGeneratedType("text")]
    [DgGeneratedType("char")]
    [DgGeneratedType("time")]
    [DgGeneratedType("datetime")]
    [DgGeneratedType("varchar")]
    [DgGeneratedType("varbinary")]
    [DgGeneratedType("bit")]
    [DgGeneratedType("bool")]
    [DgGeneratedType("point")]
    [DgGeneratedType("multipolygon")]
    [DgGeneratedType("polygon")]
    [DgGeneratedType("decimal")]
    [DgGeneratedType("int")]
    [DgGeneratedType("mediumint")]
    [DgGeneratedType("enum")]
    [DgGeneratedType("float")]
    [DgGeneratedType("year")]
    [DgGeneratedType("timestamp")]
    [DgGeneratedType("multipoint")]
    [DgGeneratedType("geometry")]
    [DgGeneratedType("json")]
    [DgGeneratedType("tinyint")]
    [DgGeneratedType("date")]
    [DgGeneratedType("smallint")]
    [DgGeneratedType("geometrycollection")]
    [DgGeneratedType("linestring")]
    [DgGeneratedType("geomcollection")]
    [DgGeneratedType("multilinestring")]
    [DgGeneratedType("double")]
    [DgGeneratedType("UUID")]
    [DgGeneratedType("INET6")]
    [DgGeneratedType("set")]
    [DgGeneratedType("binary")]
    [DgGeneratedType("umediumint")]
    [DgGeneratedType("uint")]
    [DgGeneratedType("udecimal")]
    [DgGeneratedType("ufloat")]
    [DgGeneratedType("utinyint")]
    [DgGeneratedType("usmallint")]
    [DgGeneratedType("ubigint")]
    [DgGeneratedType("udouble")]
    [DgGeneratedType("bigint")]
    [DgOptionsType(typeof(MySqlDatabaseTableValuesGeneratorOptions))]
    [DgMatchPattern(Table = ".*", Column = ".*", Priority = 0)]
    [Guid("6edf21e1-25cc-44bc-99a0-ddb4e697a2e7")]
    public class MySqlTableValuesGenerator : TableValuesGenerator
    {
        // The parameter type is DatabaseTableValuesGeneratorOptions, not the
        // MySqlDatabaseTableValuesGeneratorOptions named in the attribute, and the options are
        // forwarded unchanged.
        public MySqlTableValuesGenerator(DatabaseTableValuesGeneratorOptions options)
            : base(options)
        {
        }
    }
}
