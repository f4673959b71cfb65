/*
 * Binds IntegralGeneratorBase to Int16 for utinyint. It shares MySqlTinyIntegerGeneratorOptions
 * with the signed tinyint generator but takes its name and description keys from
 * MySqlDataGeneratorSR.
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
  /// Int16 reaches 32767, which covers the unsigned TINYINT range of 0..255 that a signed byte
  /// could not hold. Priority is 1.
  /// </summary>
  [DgInfo(IsBaseGenerator = true,
      Name = "GeneratorNameUnsignedTinyint", Description = "GeneratorDescriptionUnsignedTinyint",
      ResourceSource = typeof(MySqlDataGeneratorSR))]
  [DgGeneratedType("utinyint")]
  [DgMatchPattern(Column = ".*", Table = ".*", Priority = 1)]
  [DgOptionsType(typeof(MySqlTinyIntegerGeneratorOptions))]
  [DgOptionView(typeof(MinMaxGeneratorView))]
  [Guid("fa76cd22-7ed8-4e19-94e0-73f9c42bb203")]
  public class MySqlUnsignedTinyIntegerGenerator : IntegralGeneratorBase<Int16>
  {
    /// <summary>
    /// Forwards the options to the base unchanged.
    /// </summary>
    public MySqlUnsignedTinyIntegerGenerator(IGeneratorOptions options)
      : base(options)
    {
    }
  }
}
