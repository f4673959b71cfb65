/*
 * Turns the repository's object models for the configured MySQL database into database objects for
 * source control and attaches security built from users and roles. GetDbObjects finds the database
 * model by name, converts its table, sequence, view, routine, event and trigger members, and then
 * binds security. Principals come from the server model when the repository has one; otherwise
 * they are rebuilt from the database's permission models, grouped by grantee name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Devart.SytaTor;
using Devart.SytaTor.DbObjectModels.MySql;
using Devart.SytaTor.DbObjects.MySql;
using Devart.SytaTor.LanguageService;
using Devart.SytaTor.Repository;
using Devart.SytaTor.Security;
using Devart.SytaTor.Security.MySql;
using Devart.Shell;
using Devart.SytaTor.Common.MySql;

namespace Devart.SytaTor.SourceControl.MySql
{
  /// <summary>
  /// Represents source control manager of the MySql DbObjects.
  /// </summary>
  internal class SourceControlRepository : global::Devart.SytaTor.SourceControl.SourceControlRepository
  {
    private readonly IDataConnectionSupport _connectionSupport;
    /// <summary>
    /// Member types exported as objects; users and roles go through PermissionTypes and end up in
    /// security instead.
    /// </summary>
    private static readonly DbObjectType DBObjectTypes = DbObjectType.Table | DbObjectType.Sequence | DbObjectType.View |
                                                       DbObjectType.Procedure | DbObjectType.Function | DbObjectType.Event | DbObjectType.Trigger;
    private static readonly DbObjectType PermissionTypes = DbObjectType.User | DbObjectType.DatabaseRole;

    /// <summary>
    /// Creates the MySql SourceControlManager instance.
    /// </summary>
    /// <param name="repo">Connected MySql database instance's object repository.</param>
    /// <param name="connectionSupport"><see cref="IDataConnectionSupport"/> instance containing connection data.</param>
    /// <param name="serverInfo">Server information descriptor instance.</param>
    /// <param name="database">Database to work with.</param>
    public SourceControlRepository(IObjectRepository repo, IDataConnectionSupport connectionSupport, IServerInformation serverInfo, IDatabase database)
      : base(repo, serverInfo, database, ServiceManager.GetContainer(Constants.MySqlProviderId))
    {
      // Kept for building MySqlSecurity, which needs the connection and its server information.
      _connectionSupport = connectionSupport;
    }

    protected override IList<IDbObject> GetDbObjects(ITextCache cache)
    {
      // Names are compared through the name converter with LeaveOnlyRequired instead of by plain
      // string equality, and the first match wins.
      var databaseModel = Repository.GetRootObjects(DbObjectType.Database).Where(x => nameConverter.Compare(x.Name, base.DatabaseName, ValidateOptions.LeaveOnlyRequired) == 0).FirstOrDefault();
      // When no database matches, an empty list is returned and no security is bound.
      if (databaseModel == null)
        return new List<IDbObject>();

      // This object becomes the Database of each converted member and later receives the security.
      var db = dbObjectTransformer.ToDbObjectFromModel(databaseModel, base.ServerInformation) as MySqlDatabase; // database containing tables
      var result = GetDatabaseObjects(db, databaseModel.Members.GetMembersByMask(DBObjectTypes), cache);
      // Runs after conversion; the members hold a reference to db, so the security set here is
      // reachable from them.
      BindDatabaseSecurity((MySqlDatabase)db, databaseModel);
      return result;
    }

    /// <summary>
    /// Fills the security information of the database with its users and roles.
    /// </summary>
    /// <param name="database">Database to bind the security to.</param>
    /// <param name="currentDatabaseModel">Model of the database.</param>
    private void BindDatabaseSecurity(MySqlDatabase database, IDbObjectModel currentDatabaseModel)
    {
      IEnumerable<IDbObjectModel> principalModels;
      // Only the first server root object is used.
      var serverModel = Repository.GetRootObjects(DbObjectType.Server).FirstOrDefault();

      if (serverModel != null)
        principalModels = serverModel.Members.GetMembersByMask(PermissionTypes);
      else
        principalModels = GetPrincipalModelsByPermissionModels(currentDatabaseModel);

      // Principal models are converted with the same transformer and server information as the
      // other members.
      var members = principalModels.Select(x => ToDbObjectFromModel(x)); //create db objects

      // Filled with the converted principals, and fast object privilege access is enabled only
      // after filling.
      var databaseSecurity = new MySqlSecurity(container, _connectionSupport, _connectionSupport.ServerInformation);
      databaseSecurity.Fill(members);
      databaseSecurity.EnableFastObjectPrivilegesAccess();
      database.Security = databaseSecurity;
    }

    /// <summary>
    /// Groups permission models into one principal per grantee name, using only grantees whose
    /// reference has no resolved object. A name containing '@' becomes a user, with the first part
    /// as Name and the second part, unquoted, as Host; a name without '@' becomes a role. For
    /// example, two grants to app@localhost yield one user named app with host localhost, UID
    /// app@localhost and both permissions.
    /// </summary>
    private IEnumerable<DbObjectModels.MySql.MySqlPrincipalModel> GetPrincipalModelsByPermissionModels(IDbObjectModel currentDatabaseModel)
    {
      var principalModels = new Dictionary<string, DbObjectModels.MySql.MySqlPrincipalModel>();
      foreach (DbObjectModels.MySql.MySqlPermissionModel member in currentDatabaseModel.Members.GetMembersOfType(DbObjectType.Permission))
      {
        if (member.Grantee != null && member.Grantee.Object == null)
        {
          if (!principalModels.ContainsKey(member.Grantee.Name))
          {
            DbObjectModels.MySql.MySqlPrincipalModel principalModel;
            var parts = member.Grantee.Name.Split(new[] { '@' });
            if (parts.Length > 1)
            {
              principalModel = new DbObjectModels.MySql.MySqlUserModel(new DbObjectModels.ObjectModelName(nameConverter, null), member.Grantee.Location);
              var host = parts[1];
              // Identifier quotes are cleared when the host is quoted as an identifier; otherwise
              // string quotes are cleared.
              host = nameConverter.IsQuoted(host) ? nameConverter.ClearQuotes(host) : nameConverter.ClearStringQuotes(host);
              ((MySqlUserModel)principalModel).Host = host;
            }
            else
              principalModel = new DbObjectModels.MySql.MySqlRoleModel(new DbObjectModels.ObjectModelName(nameConverter, null), member.Grantee.Location);

            principalModel.Name = parts[0];
            // UID keeps the full grantee text, while Name keeps only the part before the first
            // '@'.
            principalModel.UID = member.Grantee.Name;
            principalModels.Add(member.Grantee.Name, principalModel);
          }
          // Runs for first and repeated grantees alike, so every qualifying permission lands on
          // its principal.
          principalModels[member.Grantee.Name].AddPermission(member);
        }
      }
      return principalModels.Values;
    }

    /// <summary>
    /// Converts each model in input order, gives the text cache to objects that support it, drops
    /// system objects and sets the database on the rest.
    /// </summary>
    IList<IDbObject> GetDatabaseObjects(IDatabase database, IEnumerable<IDbObjectModel> modes, ITextCache cache)
    {
      var result = new List<IDbObject>();
      foreach (var x in modes)
      {
        var db = dbObjectTransformer.ToDbObjectFromModel(x, base.ServerInformation);

        if (db is ISupportTextCache supportTextCache)
        {
          // The cache is set before the system-object check, so skipped objects receive it as
          // well.
          supportTextCache.SetTextCache(cache);
        }
        if ((systemObjectChecker.IsSystemObject(db)))
          continue;
        ((DbObjects.DbObject)db).Database = database;
        result.Add(db);
      }
      return result;
    }

    /// <summary>
    /// Converts one model with the repository's server information; used for principal models.
    /// </summary>
    private IDbObject ToDbObjectFromModel(IDbObjectModel model)
    {
      return dbObjectTransformer.ToDbObjectFromModel(model, base.ServerInformation);
    }
  }
}
