/*
 * Offers the shared Python-script generator for a wide range of MySQL column types. These include
 * integer, decimal, floating, date and time, text, blob and binary, and spatial types, plus json,
 * set, UUID, INET6 and unsigned variants written with a leading u, such as ubigint and utinyint.
 * The MySQL options type is attached, and the match pattern accepts any table and column at
 * priority 0. No generation logic lives here; all of it comes from PythonGenerator.
 */
using Devart.SytaTor.DataGeneration.Generators;
using System.Runtime.InteropServices;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.MySql.Options;

namespace Devart.SytaTor.DataGeneration.MySql.Generators.Base
{
    // The Guid attribute fixes this class's identifier independently of its name.
    [Guid("3e8961c5-e59a-45a6-b8ec-6875d3a1ba62")]
    [DgGeneratedType("bigint")]
    [DgGeneratedType("bit")]
    [DgGeneratedType("blob")]
    [DgGeneratedType("date")]
    [DgGeneratedType("datetime")]
    [DgGeneratedType("decimal")]
    [DgGeneratedType("double")]
    [DgGeneratedType("enum")]
    [DgGeneratedType("float")]
    [DgGeneratedType("binary")]
    [DgGeneratedType("longblob")]
    [DgGeneratedType("longtext")]
    [DgGeneratedType("mediumblob")]
    [DgGeneratedType("mediumint")]
    [DgGeneratedType("mediumtext")]
    [DgGeneratedType("char")]
    [DgGeneratedType("int")]
    [DgGeneratedType("text")]
    [DgGeneratedType("timestamp")]
    [DgGeneratedType("tinyblob")]
    [DgGeneratedType("tinyint")]
    [DgGeneratedType("tinytext")]
    [DgGeneratedType("varchar")]
    [DgGeneratedType("point")]
    [DgGeneratedType("year")]
    [DgGeneratedType("geomcollection")]
    [DgGeneratedType("geometry")]
    [DgGeneratedType("geometrycollection")]
    [DgGeneratedType("linestring")]
    [DgGeneratedType("multilinestring")]
    [DgGeneratedType("multipoint")]
    [DgGeneratedType("multipolygon")]
    [DgGeneratedType("polygon")]
    [DgGeneratedType("varbinary")]
    [DgGeneratedType("smallint")]
    [DgGeneratedType("ubigint")]
    [DgGeneratedType("uint")]
    [DgGeneratedType("ufloat")]
    [DgGeneratedType("umediumint")]
    [DgGeneratedType("usmallint")]
    [DgGeneratedType("utinyint")]
    [DgGeneratedType("time")]
    [DgGeneratedType("udecimal")]
    [DgGeneratedType("bool")]
    [DgGeneratedType("json")]
    [DgGeneratedType("set")]
    [DgGeneratedType("UUID")]
    [DgGeneratedType("INET6")]
    [DgOptionsType(typeof(MySqlPythonGeneratorOptions))]
    [DgMatchPattern(Table = ".*", Column = ".*", Priority = 0)]
    public class MySqlPythonGenerator : PythonGenerator
    {
        // Nothing here checks that options is the attached MySQL options type; the base
        // constructor receives it as is.
        public MySqlPythonGenerator(IGeneratorOptions options)
            : base(options)
        {
        }
    }
}
