/*
 * Registers StringGenerator as the base generator for MySQL char, varchar and text columns, with
 * MySqlVarcharGeneratorOptions edited through the string settings view and its view model.
 */
using System;
using System.Runtime.InteropServices;
using Devart.Data.Generators.Options;
using Devart.SytaTor.DataGeneration.Core.Generators;
using Devart.SytaTor.DataGeneration.Core.Settings;
using Devart.SytaTor.DataGeneration.Generators.Base;
using Devart.SytaTor.DataGeneration.Generators.Options;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.MySql.Options;
using Devart.SytaTor.DataGeneration.Views;
using Devart.SytaTor.MySql;

namespace Devart.SytaTor.DataGeneration.Generators.MySql
{
    /// <summary>
    /// The integer, year and time base generators here match at priority 1, but this one matches at
    /// priority 0, the same as the other text generators that list these six types.
    /// </summary>
    [DgGeneratedType("char")]
    [DgGeneratedType("varchar")]
    [DgGeneratedType("tinytext")]
    [DgGeneratedType("text")]
    [DgGeneratedType("mediumtext")]
    [DgGeneratedType("longtext")]
    [DgMatchPattern(Column = ".*", Priority = 0, Table = ".*")]
    [DgOptionsType(typeof(MySqlVarcharGeneratorOptions))]
    [DgOptionView(typeof(StringGeneratorSettingsView), ViewModelType = typeof(StringOptionsViewModel))]
    [DgInfo(IsBaseGenerator = true,
    Name = "GeneratorNameChar", Description = "GeneratorDescriptionChar",
    ResourceSource = typeof(DataGeneratorSR))]
    [Guid("8c8e7b4a-4c59-405c-b4bf-27726eddc94c")]
    public class MySqlVarcharGenerator : StringGenerator
    {
        /// <summary>
        /// The options pass to StringGenerator unchanged.
        /// </summary>
        public MySqlVarcharGenerator(IGeneratorOptions options)
            : base(options)
        {
        }
    }
}
