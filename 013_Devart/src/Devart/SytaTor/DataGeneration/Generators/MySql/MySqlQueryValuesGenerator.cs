/*
 * Offers QueryValuesGenerator for a wide range of MySQL column types: the attributes list text,
 * binary, date and time, numeric, spatial, json, enum and set types, the u-prefixed unsigned
 * variants, UUID and INET6. Its options type is QueryValuesGeneratorOptions, and its constructor
 * takes that concrete class rather than IGeneratorOptions. The match pattern accepts any table and
 * column at priority 0.
 */
using System;
using System.Runtime.InteropServices;
using Devart.Data.Generators;
using Devart.SytaTor.DataGeneration.Core.Common;
using Devart.SytaTor.DataGeneration.Core.Generators;
using Devart.SytaTor.DataGeneration.Generators.Base;
using Devart.SytaTor.DataGeneration.Generators.Options;
using Devart.SytaTor.DataGeneration.Options;

namespace Devart.SytaTor.DataGeneration.Generators.MySql
{
    // This list is identical, entry for entry, to the one on MySqlTableValuesGenerator. Both
    // geometrycollection and geomcollection appear as separate names, and UUID and INET6 are
    // written in upper case.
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
    [DgOptionsType(typeof(QueryValuesGeneratorOptions))]
    [DgMatchPattern(Column = ".*", Table = ".*", Priority = 0)]
    [Guid("1b758e37-2ebc-4ce5-b792-5751d29c0e76")]
    public class MySqlQueryValuesGenerator : QueryValuesGenerator
    {
        // Because this takes QueryValuesGeneratorOptions directly, a caller must hold options of
        // that type. Options declared only as IGeneratorOptions need a cast before they can be
        // passed. The options are then forwarded unchanged.
        public MySqlQueryValuesGenerator(QueryValuesGeneratorOptions options)
            : base(options)
        {
        }
    }
}
