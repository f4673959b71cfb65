/*
 * Reuses the shared regular-expression generator for MySQL spatial column types such as geometry,
 * point, linestring and polygon. It attaches a MySQL options type and a match pattern that accepts
 * any table and column at priority 0.
 */
using Devart.SytaTor.DataGeneration.MySql.Options;
using Devart.SytaTor.DataGeneration.Generators;
using Devart.SytaTor.DataGeneration.Interfaces;
using System.Runtime.InteropServices;

namespace Devart.SytaTor.DataGeneration.MySql.Generators.Base
{
    [Guid("010d683c-73a7-4c26-9352-e6c9e9943901")]
    [DgGeneratedType("geometry")]
    [DgGeneratedType("geomcollection")]
    [DgGeneratedType("geometrycollection")]
    [DgGeneratedType("linestring")]
    [DgGeneratedType("multilinestring")]
    [DgGeneratedType("multipoint")]
    [DgGeneratedType("multipolygon")]
    [DgGeneratedType("point")]
    [DgGeneratedType("polygon")]
    [DgOptionsType(typeof(MySqlGeometryRegularExpressionGeneratorOptions))]
    [DgMatchPattern(Table = ".*", Column = ".*", Priority = 0)]
    public class MySqlGeometryRegularExpressionGenerator : RegularExpressionGenerator
    {
        /// <summary>
        /// Hands the options to the base generator unchanged; all generation logic comes from
        /// RegularExpressionGenerator.
        /// </summary>
        public MySqlGeometryRegularExpressionGenerator(IGeneratorOptions options)
            : base(options)
        {
        }
    }
}
