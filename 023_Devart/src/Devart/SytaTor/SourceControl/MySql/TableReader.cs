/*
 * Reads MySQL table models for source control. One query lists the schema's non-sequence tables
 * with their create options, and each row becomes a model parsed from SHOW CREATE TABLE output. A
 * missing collation is filled from the charset's first listed collation. The create options string
 * is scanned with the MySQL token source for a transactional value, and each model is attached to
 * the root database model.
 */
using System;
using System.Data;
using Devart.ComponentModel;
using Devart.SytaTor;
using Devart.SytaTor.Common.MySql;
using Devart.SytaTor.DbObjectModels;
using Devart.SytaTor.DbObjectModels.MySql;
using Devart.SytaTor.Repository;
using Devart.Shell;

namespace Devart.SytaTor.SourceControl.MySql
{
  /// <summary>
  /// Reads MySQL Table object information.
  /// </summary>
  internal class TableReader : MySqlObjectReaders.DatabaseObjectReaderBase
  {
    private const int TransactionalTokenType = 1599;
    private const int EqualsTokenType = 81;

    #region internal logic

    #region ctor

    public TableReader() : base(ObjectTypeName)
    {
    }

    #endregion // ctor

    /// <summary>
    /// Gets the name of the object type read by this reader.
    /// </summary>
    public static string ObjectTypeName => "Table";

    #region overrides

    /// <summary>
    /// Get query text for objects.
    /// </summary>
    /// <param name="objectName">Name of the object to get text for.</param>
    public override string GetQuery(string objectName)
    {
      // The schema name is string-quoted into the literal, and the collation template adds COLLATE
      // clauses from server info. Rows with NULL create_options are filtered out here, which keeps
      // GetString in Read from meeting NULL.
      return string.Format(DescribingQueriesTweaker.EnsureCorrectDescribingCollation(@"SELECT
  t.table_name,
  t.CREATE_OPTIONS
FROM information_schema.tables t
WHERE
  table_type != 'SEQUENCE'
  AND t.table_schema #if(collation)#COLLATE #collation# #endif# = '{0}'
  AND t.create_options IS NOT NULL
ORDER BY t.table_name #if(collation)#COLLATE #collation# #endif#", ServerInfo), Context.NameConverter.DoubleStringQuote(objectName));
    }

    public override void Read(IDataReader reader)
    {
      var objectName = reader.GetString(reader.GetOrdinal("TABLE_NAME"));
      var sqlMode = ((MySqlServerModel)rootServerModel).SqlMode;

      // The table name is validated with LeaveOnlyRequired before being put into SHOW CREATE
      // TABLE.
      var dbName = Context.NameConverter.Validate(objectName, Devart.SytaTor.ValidateOptions.LeaveOnlyRequired, null);

      var query = string.Format("SHOW CREATE TABLE {0}", dbName);

      // Column 1 of the SHOW CREATE TABLE result, the statement text, is parsed under the server
      // model's SQL mode.
      var tableModel = ParseCreateStatement<MySqlTableModel>(query, 1, DbObjectType.Table, sqlMode);

      Argument.VerifyNotNull(tableModel, "model");  // should be MySqlTableModel

      // Applies only when the parsed table has a charset but no collation and server info lists
      // collations for that charset; the first entry in that list is taken.
      if (string.IsNullOrEmpty(tableModel.Collation) && !string.IsNullOrEmpty(tableModel.Charset) && Context.ServerInfo.GetProperty("Collations", tableModel.Charset) is System.Collections.Generic.IList<string> collations)
      {
        tableModel.Collation = collations[0];
      }

      var createOptionsValue = reader.GetString(reader.GetOrdinal("CREATE_OPTIONS"));
      // Empty options skip the token scan.
      if (!string.IsNullOrEmpty(createOptionsValue))
      {
        ExtractTransactionalValue(tableModel, createOptionsValue);
      }

      // The parent reference, root UID and parent UID all point at the root database model.
      tableModel.Parent = GetReference(rootDatabaseModel.Name, DbObjectType.Database);
      tableModel.RootUID = tableModel.ParentUID = rootDatabaseModel.UID;
      AddModel(tableModel);
    }

    #endregion // overrides

    #region helpers
    /// <summary>
    /// Scans every token. Each TransactionalTokenType token followed by an optional equals token
    /// and a value sets IsTransactional to whether the value text is exactly "1"; any other text
    /// gives false. With several occurrences, the last one wins.
    /// </summary>
    private void ExtractTransactionalValue(MySqlTableModel tableModel, string statement)
    {
      var lexer = ServiceManager.GetContainer(Devart.SytaTor.Constants.MySqlProviderId).Resolve<Devart.SytaTor.LanguageService.ITokenSourceProvider>().GetTokens(statement, true);
      // The loop stops at the end of input or at an EOF token.
      while (lexer.NextToken() && !lexer.CurrentToken.IsEof)
      {
        if (lexer.CurrentToken.Type == TransactionalTokenType)
        {
          Devart.SytaTor.LanguageService.Lexer.IToken token;
          if (NextMinusEqualsToken(lexer, out token))
          {
            tableModel.IsTransactional = token.Text == "1";
          }
        }
      }
    }

    /// <summary>
    /// Advances once, and advances again if that token is of the equals type. It returns the token
    /// after the optional equals, or false with a null token when input runs out first.
    /// </summary>
    private bool NextMinusEqualsToken(Devart.SytaTor.LanguageService.ISqlTokenSource lexer, out Devart.SytaTor.LanguageService.Lexer.IToken token)
    {
      if (lexer.NextToken())
      {
        token = lexer.CurrentToken;
        if (token.Type == EqualsTokenType)
        {
          token = lexer.NextToken() ? lexer.CurrentToken : null;
        }

        // The token is null only when the input ends right after an equals token.
        return token != null;
      }

      token = null;
      return false;
    }
    #endregion

    #endregion // internal logic
  }
}
