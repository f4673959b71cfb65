/*
 * Binds IntegralGeneratorBase to UInt16 for usmallint, with
 * MySqlUnsignedSmallIntegerGeneratorOptions, a min/max view and MySqlDataGeneratorSR resource
 * keys, at priority 1.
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
  /// UInt16 spans 0..65535, which matches the unsigned MySQL SMALLINT range exactly. By contrast,
  /// the signed smallint generator uses Int16 for -32768..32767.
  /// </summary>
  [DgGeneratedType("usmallint")]
  [DgOptionsType(typeof(MySqlUnsignedSmallIntegerGeneratorOptions))]
  [DgOptionView(typeof(MinMaxGeneratorView))]
  [DgInfo(IsBaseGenerator = true,
      Name = "GeneratorNameUnsignedSmallInt", Description = "GeneratorDescriptionUnsignedSmallInt",
      ResourceSource = typeof(MySqlDataGeneratorSR))]
  [DgMatchPattern(Column = ".*", Table = ".*", Priority = 1)]
  [Guid("32e0939a-f176-41b2-9cbc-a53b59cc3b2c")]
  public class MySqlUnsignedSmallIntegerGenerator : IntegralGeneratorBase<UInt16>
  {
    /// <summary>
    /// The options go to the base unchanged.
    /// </summary>
    public MySqlUnsignedSmallIntegerGenerator(IGeneratorOptions options)
      : base(options)
    {
    }
  }
}
