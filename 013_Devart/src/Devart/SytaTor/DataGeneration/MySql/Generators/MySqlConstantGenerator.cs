/*
 * Declares the shared constant generator for MySQL columns, listing integer, unsigned, decimal,
 * floating, date and time, text, binary, spatial, json, set, UUID and INET6 type names. It
 * attaches a MySQL options type and a constant-value view bound to a MySQL view model. Generation
 * comes entirely from ConstantGenerator. Unlike the Python and regular-expression generators in
 * this document, it carries no match pattern attribute.
 */
using System.Runtime.InteropServices;
using Devart.SytaTor.DataGeneration.Generators;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.MySql.Options;
using Devart.SytaTor.DataGeneration.MySql.Views;
using Devart.SytaTor.DataGeneration.Views;
using Devart.SytaTor.MySql;

namespace Devart.SytaTor.DataGeneration.MySql.Generators
{
    // The DgOptionView attribute pairs the shared ConstantGeneratorView with a MySQL-specific view
    // model instead of a shared one.
    [Guid("d3c7005a-0447-49ef-83d4-7fe194f9809b")]
    [DgGeneratedType("bigint")]
    [DgGeneratedType("bit")]
    [DgGeneratedType("blob")]
    [DgGeneratedType("time")]
    [DgGeneratedType("decimal")]
    [DgGeneratedType("enum")]
    [DgGeneratedType("binary")]
    [DgGeneratedType("longblob")]
    [DgGeneratedType("longtext")]
    [DgGeneratedType("mediumblob")]
    [DgGeneratedType("mediumint")]
    [DgGeneratedType("mediumtext")]
    [DgGeneratedType("char")]
    [DgGeneratedType("int")]
    [DgGeneratedType("double")]
    [DgGeneratedType("float")]
    [DgGeneratedType("date")]
    [DgGeneratedType("datetime")]
    [DgGeneratedType("text")]
    [DgGeneratedType("timestamp")]
    [DgGeneratedType("tinyblob")]
    [DgGeneratedType("tinyint")]
    [DgGeneratedType("tinytext")]
    [DgGeneratedType("varchar")]
    [DgGeneratedType("lineString")]
    [DgGeneratedType("year")]
    [DgGeneratedType("geomcollection")]
    [DgGeneratedType("geometry")]
    [DgGeneratedType("geometryCollection")]
    [DgGeneratedType("multiLineString")]
    [DgGeneratedType("multiPoint")]
    [DgGeneratedType("multiPolygon")]
    [DgGeneratedType("point")]
    [DgGeneratedType("polygon")]
    [DgGeneratedType("varbinary")]
    [DgGeneratedType("smallint")]
    [DgGeneratedType("ubigint")]
    [DgGeneratedType("uint")]
    [DgGeneratedType("umediumint")]
    [DgGeneratedType("usmallint")]
    [DgGeneratedType("utinyint")]
    [DgGeneratedType("udecimal")]
    [DgGeneratedType("bool")]
    [DgGeneratedType("json")]
    [DgGeneratedType("set")]
    [DgGeneratedType("UUID")]
    [DgGeneratedType("INET6")]
    [DgOptionsType(typeof(MySqlConstantGeneratorOptions))]
    [DgOptionView(typeof(ConstantGeneratorView), ViewModelType = typeof(MySqlConstantGeneratorViewModel))]
    public class MySqlConstantGenerator : ConstantGenerator
    {
        // Forwards the options to ConstantGenerator without checking them or converting them to
        // the MySQL options type.
        public MySqlConstantGenerator(IGeneratorOptions options)
            : base(options)
        {
        }
    }
}
