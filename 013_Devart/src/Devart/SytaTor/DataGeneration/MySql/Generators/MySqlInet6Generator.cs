using Devart.SytaTor.DataGeneration.Generators;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.MySql.Options;
using System;
using System.Runtime.InteropServices;

namespace Devart.SytaTor.DataGeneration.MySql.Generators
{
    /// <summary>
    /// Represents the generator for an inet6 field.
    /// </summary>
    [DgInfo(Name = "GeneratorNameInet6", Description = "GeneratorDescriptionInet6", ResourceSource = typeof(DataGeneratorSR), IsBaseGenerator = true)]
    [DgMatchPattern(Column = ".*", Table = ".*", Priority = 1)]
    [DgOptionsType(typeof(MySqlRegularExpressionGeneratorOptions))]
    [Guid("D36AFF4D-EE55-40C8-B30E-1A66F8620020")]
    [DgGeneratedType("INET6")]
    public class MySqlInet6Generator : RegularExpressionGenerator
    {
        /// <summary>
        /// Initializes a new instance of the MySqlInet6Generator class.
        /// </summary>
        /// <param name="options">
        /// An object implementing the
        ///  <see cref="Devart.SytaTor.DataGeneration.Interfaces.IGeneratorOptions"/> interface
        ///  and containing values of the generator settings.
        /// </param>
        public MySqlInet6Generator(IGeneratorOptions options)
            : base(options)
        {
        }
    }
}
