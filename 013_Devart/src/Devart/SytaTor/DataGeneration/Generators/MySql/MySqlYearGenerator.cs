/*
 * Binds IntegralGeneratorBase to Int16 for the MySQL year type, as a base generator with
 * MySqlYearGeneratorOptions, a min/max view and resource keys from MySqlDataGeneratorSR.
 */
using System;
using System.Runtime.InteropServices;
using Devart.Common;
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
  /// Int16 covers the MySQL YEAR range of 1901..2155, plus 0. Priority 1 is higher than the 0 of
  /// the multi-type generators that also list year.
  /// </summary>
  [DgInfo(IsBaseGenerator = true,
      Name = "GeneratorNameYear", Description = "GeneratorDescriptionYear",
      ResourceSource = typeof(MySqlDataGeneratorSR))]
  [DgGeneratedType("year")]
  [DgOptionsType(typeof(MySqlYearGeneratorOptions))]
  [DgOptionView(typeof(MinMaxGeneratorView))]
  [DgMatchPattern(Column = ".*", Priority = 1, Table = ".*")]
  [Guid("dc3e2587-d93a-4f64-8d3d-be4f3b5782af")]
  public class MySqlYearGenerator : IntegralGeneratorBase<Int16>
  {
    /// <summary>
    /// The options pass to the base unchanged.
    /// </summary>
    public MySqlYearGenerator(IGeneratorOptions options) : base(options)
    {
    }
  }
}
