using System;
using System.Runtime.InteropServices;
using Devart.SytaTor.DataGeneration.Generators;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Options;
using Devart.SytaTor.MySql;

namespace Devart.SytaTor.DataGeneration.MySql.Generators
{
    /// <summary>
    /// Represents the generator for a uniqueidentifier field.
    /// </summary>
    [DgInfo(Name = "GeneratorNameStringUniqueidentifier", Description = "GeneratorDescriptionUniqueidentifier", ResourceSource = typeof(DataGeneratorSR), IsBaseGenerator = true)]
    [DgMatchPattern(Column = ".*", Table = ".*", Priority = 1)]
    [DgGeneratedType("UUID")]
    [Guid("5E72DE66-7ADB-4E6D-9F24-A14A9DABD989")]
    public class MySqlUuidGenerator : UniqueidentifierGenerator
    {
        /// <summary>
        /// Initializes a new instance of the MySqlUuidGenerator class.
        /// </summary>
        /// <param name="options">
        /// An object implementing the
        /// <see cref="Devart.SytaTor.DataGeneration.Interfaces.IGeneratorOptions"/> interface
        /// and containing values of the generator settings.
        /// </param>
        public MySqlUuidGenerator(IGeneratorOptions options)
            : base(options)
        {
        }
    }
}
