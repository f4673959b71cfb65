/*
 * Chooses a column reader from server capabilities and parses MySQL column type text such as
 * "DECIMAL(10,2) UNSIGNED" into a data type model plus column flags. The two factory methods test
 * the same two server properties in the same order. CreateReader starts from an existing model,
 * and CreateReaderForType starts from a bare object type. ParseColumnDefinition tokenizes the type
 * text and resolves the leading token to a type reference through the context's type helper. It
 * then fills in precision and scale, enum values or length from a parenthesised argument list, and
 * finally scans the remaining identifiers for modifiers, with the Is...Types helpers deciding
 * which argument form applies.
 */
using Devart.Common;
using Devart.SytaTor;
using Devart.SytaTor.DbObjectModels;
using Devart.SytaTor.DbObjectModels.MySql;
using Devart.SytaTor.LanguageService;
using Devart.SytaTor.Utils;
using Devart.Shell;
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.CompilerServices;

namespace InformationSchemaReaders
{
  internal abstract class ColumnsReaderBase : DbObjectReaderBase
  {
    private const int LeftParenTokenId = 1008;
    private const int RightParenTokenId = 1007;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static ColumnsReaderBase CreateReader(IServerInformation sv, IDbObjectModel model)
    {
      // Information-schema support is checked first, and geometry support only matters once that
      // holds.
      if (sv.IsPropertySupported(@"SupportsInformationSchema"))
      {
        if (sv.IsPropertySupported(@"SupportsGeometryColumnsFromIS"))
        {
          return new GeometryColumnsReader(model);
        }

        return new MySqlColumnReader(model);
      }

      return new LegacyColumnsReader(model);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static ColumnsReaderBase CreateReaderForType(IServerInformation sv, DbObjectType type)
    {
      if (sv.IsPropertySupported(@"SupportsInformationSchema"))
      {
        if (sv.IsPropertySupported(@"SupportsGeometryColumnsFromIS"))
        {
          return new GeometryColumnsReader(type);
        }

        return new MySqlColumnReader(type);
      }

      return new MySqlColumnReader(type);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected ColumnsReaderBase(IDbObjectModel context)
            : base(context, @"Columns_" + context.Type.ToString())
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected ColumnsReaderBase(DbObjectType type)
            : base(type, @"Columns of " + type.ToString())
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected void ParseColumnDefinition(MySqlColumnModel model, string typeName)
    {
      // Comment and whitespace tokens are not generated, so each GetNextToken call moves straight
      // to the next meaningful token.
      var lexer = new Lexer(typeName, SqlLexem.Symbols, SqlLexem.Keywords, Lexer.GENERATE_ALL & ~Lexer.GENERATE_COMMENT & ~Lexer.GENERATE_WHITESPACE);
      lexer.DecimalSeparator = string.Empty;

      var current = lexer.GetNextToken();

      // The first token is taken as the type name, and the Is...Types checks compare it only
      // against uppercase names, so a lowercase name falls through to the length branch.
      var dataType = current.ToString();

      var reference = Context.TypeHelper.CreateTypeReference(new List<string>() { dataType }, null, null,
                (names, span, type, description) => new DbObjectReference() { Name = dataType, Description = @"DataType", Type = type });
      // The cast requires the type helper to produce a MySqlDataTypeModel; any other object type
      // throws InvalidCastException.
      var dataTypeModel = (MySqlDataTypeModel)reference.Object;

      current = lexer.GetNextToken();

      // A bare type such as "INT" stops here with only the data type set.
      if (current.Type != TokenType.Eof)
      {
        if (current.Id == LeftParenTokenId)
        {
          if (IsNumericTypes(dataType) || IsDateTimeTypes(dataType))
          {
            // The token after the opening parenthesis goes through Convert.ToInt32, which throws
            // if it is not numeric.
            dataTypeModel.Precision = Convert.ToInt32(lexer.GetNextToken().Value);

            current = lexer.GetNextToken();
            // For "DECIMAL(10,2)" the precision is 10 and this token is the comma rather than the
            // closing parenthesis, so the following token 2 becomes the scale and current advances
            // to the closing parenthesis.
            if (current.Id != RightParenTokenId)
            {
              dataTypeModel.Scale = Convert.ToInt32(lexer.GetNextToken().Value);

              current = lexer.GetNextToken();
            }
          }
          else if (IsEnumTypes(dataType))
          {
            var values = new List<string>();

            // Each pass reads one value token and then the separator after it, so "ENUM('a','b')"
            // yields two value tokens. The loop stops on the closing parenthesis, or at end of
            // input if that parenthesis is missing.
            while (current.Id != RightParenTokenId && current.Type != TokenType.Eof)
            {
              current = lexer.GetNextToken();
              values.Add(current.ToString());
              current = lexer.GetNextToken();
            }

            dataTypeModel.EnumValues = values;
          }
          else
          {
            dataTypeModel.Length = Convert.ToInt32(lexer.GetNextToken().Value);

            current = lexer.GetNextToken();
          }
        }

        // Scanning starts from current, which is either the closing parenthesis after an argument
        // list or the first modifier when there is no list; unrecognised tokens are skipped.
        while (current.Type != TokenType.Eof)
        {
          if (current.Type == TokenType.Identifier)
          {
            if (current.Value.ToString() == @"UNSIGNED")
            {
              model.IsUnsigned = true;
            }
            else if (current.Value.ToString() == @"ZEROFILL")
            {
              model.IsZerofill = true;
            }
            else if (current.Value.ToString() == @"BINARY")
            {
              model.IsBinary = true;
            }
          }

          current = lexer.GetNextToken();
        }
      }

      // The reference is assigned even when only the type name was present.
      model.DataType = reference;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private bool IsNumericTypes(string typeName)
    {
      return typeName == @"BIT"
          || typeName == @"TINYINT"
          || typeName == @"SMALLINT"
          || typeName == @"MEDIUMINT"
          || typeName == @"INT"
          || typeName == @"INTEGER"
          || typeName == @"BIGINT"
          || typeName == @"DEC"
          || typeName == @"DECIMAL"
          || typeName == @"FIXED"
          || typeName == @"NUMERIC"
          || typeName == @"DOUBLE"
          || typeName == @"FLOAT"
          || typeName == @"REAL";
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private bool IsDateTimeTypes(string typeName)
    {
      return typeName == @"DATETIME"
          || typeName == @"TIME"
          || typeName == @"TIMESTAMP";
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private bool IsEnumTypes(string typeName)
    {
      return typeName == @"ENUM"
          || typeName == @"SET";
    }
  }
}
