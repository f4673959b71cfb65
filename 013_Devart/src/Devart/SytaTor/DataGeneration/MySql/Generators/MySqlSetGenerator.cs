/*
 * Handles MySQL SET columns by reusing the shared EnumGenerator with MySqlEnumGeneratorOptions and
 * the shared enum view and view model, so SET values come from the same logic as enumerations. The
 * match pattern accepts any table and column at priority 1, and the class is sealed.
 */
using System.Runtime.InteropServices;
using Devart.SytaTor.DataGeneration.Generators;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.MySql.Options;
using Devart.SytaTor.MySql;
using Devart.SytaTor.DataGeneration.Views;

namespace Devart.SytaTor.DataGeneration.MySql.Generators
{
    [DgInfo(Name = "GeneratorNameSet", Description = "GeneratorDescriptionSet", ResourceSource = typeof(MySqlDataGeneratorSR), IsBaseGenerator = true)]
    [DgGeneratedType("SET")]
    [DgOptionsType(typeof(MySqlEnumGeneratorOptions))]
    [DgOptionView(typeof(EnumGeneratorView), ViewModelType = typeof(EnumGeneratorOptionsViewModel))]
    [DgMatchPattern(Table = ".*", Column = ".*", Priority = 1)]
    [Guid("7e4f437b-0f85-4b9a-b6c8-da2f8e2247a3")]
    public sealed class MySqlSetGenerator : EnumGenerator
    {
        public MySqlSetGenerator(IGeneratorOptions options)
            : base(options)
        {
        }
    }
}
