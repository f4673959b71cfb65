using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Devart.SytaTor;
using Devart.SytaTor.Common;
using Devart.SytaTor.Common.MySql;
using Devart.SytaTor.DbObjectModels;
using Devart.SytaTor.DbObjectModels.MySql;
using Devart.SytaTor.MySql;
using Devart.SytaTor.Repository;
using Devart.SytaTor.StringTemplate;
using Devart.Shell;

namespace Devart.SytaTor.SourceControl.MySql
{
  /// <summary>
  /// Reads MySQL User&Role object information.
  /// </summary>
  internal class UserReader : MySqlObjectReaders.DatabaseObjectReaderBase
  {
    #region private members

    private readonly List<(string UserName, bool IsRole)> _users;

    #endregion private members

    #region internal logic

    #region ctor
    public UserReader()
        : base("User")
    {
      _users = new List<(string, bool)>();
    }
    #endregion // ctor

    #region overrides
    public override string GetQuery(string objectName)
    {
      var queryFormatParameters = new Dictionary<string, object>()
        {
          {"supports_role",  Context.ServerInfo.IsPropertySupported("DatabaseRole")},
          {"is_maria", ((MySqlServerInformation)Context.ServerInfo).ServerType == MySqlServerType.Maria},
        };

      return string.Format(ServiceManager.Container.Resolve<IStringTemplate>().Format("#if(supports_role)#\r\n" +
@"SELECT
  privs.Host,
  privs.User,
#if(is_maria)#
  u.is_role,
#else#
  IF(u.account_locked = 'Y' AND u.password_expired = 'Y' AND u.authentication_string = '', 'Y', 'N') AS is_role,
#endif#
  privs.Object_type,
  privs.Object_name,
  privs.Column_name,
  privs.priv
FROM (
#endif#
SELECT
  Host,
  User,
  '20400' AS Object_type, -- value from DbObjectType table|view
  Table_name AS Object_name,
  Column_name,
  Column_priv AS priv
FROM mysql.columns_priv
WHERE Db = '{0}'
UNION
SELECT
  Host,
  User,
  '20400' AS Object_type, -- value from DbObjectType table|view
  Table_name AS Object_name,
  NULL AS Column_name,
  Table_priv AS priv
FROM mysql.tables_priv
WHERE Table_priv
AND Db = '{0}'
UNION
SELECT
  Host,
  User,
  IF(Routine_type = 'PROCEDURE', '40', '10') AS Object_type, -- value from DbObjectType proc/func
  Routine_name AS Object_name,
  NULL AS Column_name,
  Proc_priv AS priv
FROM mysql.procs_priv
WHERE Db = '{0}'
#if (supports_role)#
) privs
JOIN mysql.user u
  ON u.User = privs.User
  AND u.Host = privs.Host
#endif#", queryFormatParameters, '#', '#'), Context.NameConverter.DoubleStringQuote(objectName));
    }

    /// <inheritdoc/>
    public override void BeforeFetch()
    {
      base.BeforeFetch();
      _users.Clear();
    }

    public override void Read(IDataReader reader)
    {
      var userName = reader.GetString(reader.GetOrdinal("User"));
      var userHost = reader.GetString(reader.GetOrdinal("Host"));
      var isRole = (Context.ServerInfo.IsPropertySupported("DatabaseRole") && reader.GetString(reader.GetOrdinal("is_role")) == "Y");
      var userUid = (isRole && ((MySqlServerInformation)Context.ServerInfo).ServerType == MySqlServerType.Maria) ? userName : userName + "@" + userHost;

      if (!_users.Contains((userUid, isRole)))
      {
        _users.Add((userUid, isRole));
        var t = new ObjectModelName(Context.NameConverter, userUid);

        MySqlPrincipalModel user;
        if (isRole)
          user = new MySqlRoleModel(t, ParentLocation);
        else
          user = new MySqlUserModel(t, ParentLocation);
        user.Name = userName;
        user.Host = userHost;
        user.RootUID = user.ParentUID = rootServerModel.UID;
        user.Parent = new DbObjectModels.DbObjectReference
        {
          ObjectType = DbObjectType.Server,
        };
        AddModel(user);
      }

      string name = reader.GetString(reader.GetOrdinal("Object_name"));
      DbObjectType objType = ObjectTypeOfCode(reader.GetString(reader.GetOrdinal("Object_type")));
      string columnName = reader.IsDBNull(reader.GetOrdinal("Column_name")) ? null : reader.GetString(reader.GetOrdinal("Column_name"));
      var privsArray = reader.GetString(reader.GetOrdinal("priv")).Split(',');

      foreach (var priv in privsArray)
      {
        var p = new MySqlPermissionModel(new ObjectModelName(Context.NameConverter, null), ParentLocation)
        {
          PermissionType = priv.ToUpperInvariant(),
        };
        p.Grantee = GetReference(userUid, isRole ? DbObjectType.DatabaseRole : DbObjectType.User, DbObjectReferenceType.Uid);
        p.Parent = new DbObjectModels.DbObjectReference
        {
          ObjectType = DbObjectType.Server,
        };
        p.RootUID = rootServerModel.UID;
        p.ParentUID = rootServerModel.UID;

        p.Target = CreateReference(rootDatabaseModel.Name, name, objType);
        var model = p as MySqlPermissionModel;
        if (!string.IsNullOrEmpty(columnName))
        {
          model.TargetColumn = CreateTableSourceChildReference(rootDatabaseModel.Name, name, columnName, DbObjectType.Column, DbObjectReferenceType.Normal);
        }
        AddModel(model);
      }
    }

    #endregion // overrides

    /// <summary>
    /// The query's Object_type codes are masks of another DbObjectType numbering: 20400 table or view,
    /// 40 procedure, 10 function.
    /// </summary>
    private static DbObjectType ObjectTypeOfCode(string code)
    {
      return code == "40" ? DbObjectType.Procedure : code == "10" ? DbObjectType.Function : DbObjectType.TableSource;
    }

    #endregion internal logic
  }
}
