/*
 * Binds IntegralGeneratorBase to UInt64 for the MySQL ubigint type, with
 * MySqlUnsignedBigIntGeneratorOptions and a min/max view. Its name and description keys are
 * resolved against MySqlDataGeneratorSR rather than DataGeneratorSR.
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
  /// UInt64 spans 0..18446744073709551615, exactly the range of an unsigned MySQL BIGINT, so the
  /// element type matches the column at both ends. Priority is 1.
  /// </summary>
  [DgGeneratedType("ubigint")]
  [DgOptionsType(typeof(MySqlUnsignedBigIntGeneratorOptions))]
  [DgOptionView(typeof(MinMaxGeneratorView))]
  [DgInfo(IsBaseGenerator = true,
      Name = "GeneratorNameUnsignedBigint", Description = "GeneratorDescriptionUnsignedBigint",
      ResourceSource = typeof(MySqlDataGeneratorSR))]
  [DgMatchPattern(Column = ".*", Table = ".*", Priority = 1)]
  [Guid("886580f8-ec8e-47d0-b25b-f7883fede477")]
  public class MySqlUnsignedBigIntegerGenerator : IntegralGeneratorBase<UInt64>
  {
    /// <summary>
    /// Passes the options through to the base unchanged.
    /// </summary>
    public MySqlUnsignedBigIntegerGenerator(IGeneratorOptions options)
      : base(options)
    {
    }
  }
}
