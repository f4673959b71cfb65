/*
 * Binds IntegralGeneratorBase to Int32 for the MySQL umediumint type, using
 * MySqlMediumIntegerGeneratorOptions, a min/max view and resource keys from MySqlDataGeneratorSR.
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
  /// Int32 reaches 2147483647, well above the unsigned MEDIUMINT maximum of 16777215 (2^24 - 1), so
  /// the element type can hold every such value. The match pattern uses priority 1, like the other
  /// integer generators here.
  /// </summary>
  [Guid("302e33c8-d467-4c7c-9343-10da75e78cc4")]
  [DgInfo(IsBaseGenerator = true,
      Name = "GeneratorNameUnsignedMediumInt", Description = "GeneratorDescriptionUnsignedMediumInt",
      ResourceSource = typeof(MySqlDataGeneratorSR))]
  [DgOptionsType(typeof(MySqlMediumIntegerGeneratorOptions))]
  [DgGeneratedType("umediumint")]
  [DgMatchPattern(Column = ".*", Table = ".*", Priority = 1)]
  [DgOptionView(typeof(MinMaxGeneratorView))]
  public class MySqlUnsignedMediumIntegerGenerator : IntegralGeneratorBase<Int32>
  {
    /// <summary>
    /// The options are forwarded unchanged.
    /// </summary>
    public MySqlUnsignedMediumIntegerGenerator(IGeneratorOptions options)
      : base(options)
    {
    }
  }
}
