/*
 * Adds MySQL-specific helpers on top of the generic server reader: server version checks, a model
 * property test, and building database- and column-level references at the context location. It
 * also turns information-schema rows and definition text into model data. ReadColumnDataType
 * resolves a row's type name through the context's type helper. It then copies the precision,
 * scale and length columns onto the resulting MySqlDataTypeModel, taking precision from a column
 * chosen by the type and the server version. ApplySourceOffsets stores a definition's text and
 * splits it into per-property fragments using offsets from the source helper.
 */
using Devart.SytaTor;
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.CompilerServices;
using Devart.SytaTor.DbObjectModels;
using Devart.SytaTor.DbObjectModels.MySql;

namespace MySqlTypeReaders
{
  internal abstract class ServerObjectReaderBase : ServerModelReaders.ServerReaderBase
  {
    private const byte ModelPropertyKey = 7;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public ServerObjectReaderBase(string name)
      : base(name)
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected bool IsMySql56OrLater()
    {
      // Compares the numeric server version against a fixed threshold; this check gates reading
      // datetime_precision in ReadColumnDataType.
      return Context.ServerInfo.ServerVersionNumber >= 50600;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected bool IsMySql5529OrLater()
    {
      return Context.ServerInfo.ServerVersionNumber >= 50529;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected bool HasModelPropertySet()
    {
      // True only when the property stored under ModelPropertyKey is a non-null, non-empty string.
      return !string.IsNullOrEmpty(Context.Info.Model.Properties.GetProperty<string>(ModelPropertyKey));
    }

    /// <summary>
    /// Creates a reference to a database level object with context location
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    protected IDbObjectReference CreateObjectReference(string dbName, string name, DbObjectType type, string desc = null)
    {
      return new DbObjectReference()
      {
        Description = desc,
        Name = name,
        Location = GetLocation(),
        Type = type,
        Parent = CreateLocatedReference(dbName, DbObjectType.Database, null)
      };
    }

    /// <summary>
    /// Creates a reference to an object that belongs to a table source
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    protected IDbObjectReference CreateColumnReference(string dbName, string tableName, string name, DbObjectType type, string desc)
    {
      // The resulting parent chain runs from the column to the table source named tableName and
      // then to the database dbName, all at the context location.
      var r = CreateObjectReference(dbName, tableName, DbObjectType.TableSource, null);
      return new DbObjectReference()
      {
        Description = desc,
        Name = name,
        Location = GetLocation(),
        Parent = r,
        Type = type
      };
    }

    /// <summary>
    /// Gets the correct datatype from the data row
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    protected IDbObjectReference ReadColumnDataType(IDataReader table, String typeName)
    {
      var typeOfColumn = table.GetString(table.GetOrdinal(typeName));

      IDbObjectReference reference = Context.TypeHelper.CreateTypeReference(new List<string>() { typeOfColumn }, null, null, (names, span, type, description) => new DbObjectReference() { Name = typeOfColumn, Description = @"DataType", Type = type });
      var result = (MySqlDataTypeModel)reference.Object;

      Int32? nPrecision;
      // The cases match lowercase names. Temporal types take precision from datetime_precision
      // when the version check passes and get none otherwise, while every other type reads
      // numeric_precision.
      switch (result.Name)
      {
        case "time":
        case "date":
        case "datetime":
        case "timestamp":
        case "year":
          nPrecision = IsMySql56OrLater() ? ReadColumn<Int32?>(table, "datetime_precision") : null;
          break;
        default:
          nPrecision = ReadColumn<Int32?>(table, "numeric_precision");
          break;
      }
      // Null columns leave the model's existing values untouched; the same holds for scale and
      // length below.
      if (nPrecision != null)
      {
        result.Precision = nPrecision.Value;
      }

      var nScale = ReadColumn<Int32?>(table, "numeric_scale");
      if (nScale != null)
      {
        result.Scale = nScale.Value;
      }

      var nChracterMaximumLength = ReadColumn<Int64?>(table, "character_maximum_length");
      if (nChracterMaximumLength != null)
      {
        // The length is read as Int64 and clamped to fit an int, so 4294967295 becomes 2147483647.
        result.Length = (int)Math.Min(nChracterMaximumLength.Value, Int32.MaxValue);
      }

      return reference;
    }

    /// <summary>
    /// Sets the definition for the definion database object
    /// </summary>
    /// <param name="source"></param>
    /// <param name="sourceText"></param>
    [MethodImpl(MethodImplOptions.NoInlining)]
    protected void ApplySourceOffsets(SourceObjectModel source, string sourceText)
    {
      source.DefinitionText = sourceText;
      var sourceOffsets = Context.SourceHelper.GetSourceOffsets(source.Type, sourceText);

      foreach (var offset in sourceOffsets)
      {
        // Offsets whose End is not after Start are skipped. For Start 10 and End 25, the 15
        // characters from index 10 are stored under the offset's property key, and a range past
        // the end of the text makes Substring throw.
        var length = offset.End - offset.Start;
        if (length > 0)
        {
          var offsetText = sourceText.Substring(offset.Start, length);
          source.Properties.SetProperty<string>(offset.PropertyKey, offsetText);
        }
      }
    }
  }
}
