/*
 * Offers the shared TwaddleGenerator for MySQL character columns: char, varchar and the four text
 * types from tinytext to longtext, with MySqlTwaddleGeneratorOptions as its options type. The
 * constructor only forwards the options.
 */
using Devart.SytaTor.DataGeneration.MySql.Options;
using Devart.SytaTor.DataGeneration.MySql.Views;
using Devart.SytaTor.DataGeneration.Generators;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Views;
using System.Runtime.InteropServices;

namespace Devart.SytaTor.DataGeneration.MySql.Generators
{
    [Guid("6e8dc798-d4dd-4f7c-8a30-e3d3dd0fff88")]
    [DgGeneratedType("char")]
    [DgGeneratedType("mediumtext")]
    [DgGeneratedType("longtext")]
    [DgGeneratedType("text")]
    [DgGeneratedType("tinytext")]
    [DgGeneratedType("varchar")]
    [DgOptionsType(typeof(MySqlTwaddleGeneratorOptions))]
    public class MySqlTwaddleGenerator : TwaddleGenerator
    {
        public MySqlTwaddleGenerator(IGeneratorOptions options)
            : base(options)
        {
        }
    }
}
