using System.Data;

using Devart.ComponentModel;

using Devart.SytaTor;
using Devart.SytaTor.Common.MySql;
using Devart.SytaTor.DbObjectModels;
using Devart.SytaTor.DbObjectModels.MySql;
using Devart.SytaTor.Repository;

namespace Devart.SytaTor.SourceControl.MySql
{
  /// <summary>
  /// Reads MySQL View object information.
  /// </summary>
  internal class ViewReader : MySqlObjectReaders.DatabaseObjectReaderBase
  {
    #region internal logic

    #region ctor

    /// <summary>
    /// Initializes a new instance of the <see cref="ViewReader"/> class.
    /// </summary>
    public ViewReader() : base("View")
    {
    }

    #endregion // ctor

    #region overrides

    /// <summary>
    /// Get query text for view objects.
    /// </summary>
    /// <param name="objectName">Name of the view object.</param>
    /// <returns>Query text.</returns>
    public override string GetQuery(string objectName)
    {
      // The schema name is quoted as a string literal and filled into '{0}'; the collation clause
      // is emitted only when the describing parameters supply one, so the comparison follows the
      // server's describing collation.
      return string.Format(DescribingQueriesTweaker.EnsureCorrectDescribingCollation(@"SELECT
  v.table_name
FROM information_schema.views AS v
WHERE
  table_schema #if(collation)#COLLATE #collation# #endif# = '{0}'", ServerInfo), Context.NameConverter.DoubleStringQuote(objectName));
    }

    /// <summary>
    /// Handle the fetched view object information.
    /// </summary>
    /// <param name="reader">Data reader positioned on the current view row.</param>
    public override void Read(IDataReader reader)
    {
      // Each row yields one view; its definition is fetched separately below rather than taken
      // from information_schema.
      var objectName = reader.GetString(reader.GetOrdinal("table_name"));
      var sqlMode = ((MySqlServerModel)rootServerModel).SqlMode;

      // The name keeps only the quoting it needs, so SHOW CREATE TABLE resolves it in the current
      // database; the same statement is used for views.
      var query = string.Format("SHOW CREATE TABLE {0}", Context.NameConverter.Validate(objectName, Devart.SytaTor.ValidateOptions.LeaveOnlyRequired, null));

      // Column 1 of the SHOW CREATE result holds the DDL, parsed under the server's SQL mode.
      var viewModel = ParseCreateStatement<MySqlViewModel>(query, 1, DbObjectType.View, sqlMode);

      Argument.VerifyNotNull(viewModel, "model");
      viewModel.Parent = GetReference(rootDatabaseModel.Name, DbObjectType.Database);
      viewModel.RootUID = viewModel.ParentUID = rootDatabaseModel.UID;
      AddModel(viewModel);
    }

    #endregion // overrides

    #endregion // internal logic
  }
}
