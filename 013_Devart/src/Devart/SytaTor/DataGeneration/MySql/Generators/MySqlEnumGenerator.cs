using System.Runtime.InteropServices;
using Devart.SytaTor.DataGeneration.Extentions;
using Devart.SytaTor.DataGeneration.Generators;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.MySql.Generators;
using Devart.SytaTor.DataGeneration.MySql.Options;
using Devart.SytaTor.DataGeneration.Options;
using Devart.SytaTor.DataGeneration.Views;
using Devart.SytaTor.MySql;

namespace Devart.SytaTor.DataGeneration.MySql.Generators
{
    /// <summary>
    /// Represents the generator for an enum field.
    /// </summary>
    [DgGeneratedType("ENUM")]
    [DgInfo(Name = "GeneratorNameEnum", Description = "GeneratorDescriptionEnum", ResourceSource = typeof(MySqlDataGeneratorSR), IsBaseGenerator = true)]
    [DgMatchPattern(Column = ".*", Table = ".*", Priority = 1)]
    [DgOptionsType(typeof(MySqlEnumGeneratorOptions))]
    [DgOptionView(typeof(EnumGeneratorView), ViewModelType = typeof(EnumGeneratorOptionsViewModel))]
    [Guid("8ae929d4-91a1-4691-8311-a7acb6498175")]
    public class MySqlEnumGenerator : EnumGenerator
    {
        /// <summary>
        /// Initializes a new instance of the MySqlEnumGenerator class.
        /// </summary>
        /// <param name="options">
        /// An object implementing the
        /// <see cref="Devart.SytaTor.DataGeneration.Interfaces.IGeneratorOptions"/> interface
        /// and containing values of the generator settings.
        /// </param>
        public MySqlEnumGenerator(IGeneratorOptions options)
            : base(options)
        {
        }
    }
}
