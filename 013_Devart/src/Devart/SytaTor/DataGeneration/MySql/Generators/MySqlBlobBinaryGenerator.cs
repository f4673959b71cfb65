using System;
using System.Runtime.InteropServices;
using Devart.SytaTor.DataGeneration.Generators;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Options;
using Devart.SytaTor.MySql;

namespace Devart.SytaTor.DataGeneration.MySql.Generators
{
    /// <summary>
    /// Represents the generator for binary fields.
    /// </summary>
    [DgGeneratedType("blob")]
    [DgGeneratedType("longblob")]
    [DgGeneratedType("mediumblob")]
    [DgGeneratedType("tinyblob")]
    [DgMatchPattern(Column = ".*", Table = ".*", Priority = 1)]
    [DgInfo(Name = "GeneratorNameBinary", Description = "GeneratorDescriptionBinary", ResourceSource = typeof(DataGeneratorSR), IsBaseGenerator = true)]
    [DgOptionsType(typeof(VarbinaryMaxGeneratorOptions))]
    [Guid("bcc8215e-30b7-43d2-aa8d-ac7bb17fe73d")]
    public class MySqlBlobBinaryGenerator : BinaryGenerator
    {
        /// <summary>
        /// Initializes a new instance of the MySqlBlobBinaryGenerator class.
        /// </summary>
        /// <param name="options">
        /// An object implementing the
        /// <see cref="Devart.SytaTor.DataGeneration.Interfaces.IGeneratorOptions"/> interface
        /// and containing values of the generator settings.
        /// </param>
        public MySqlBlobBinaryGenerator(IGeneratorOptions options)
            : base(options)
        {
        }
    }
}
