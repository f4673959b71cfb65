/*
 * Turns MySQL permissions into "Permission" document models. For a database object passed to the
 * constructor, BuildObjectPermissions keeps the permissions aimed at that object and builds one
 * model per action through Build. For a principal passed as the target, the system, object and
 * role privilege methods build sorted lists from the principal's own collections.
 * BuildDependencies later replaces the "UserOwner" text with the matching user or role model found
 * among the owner's "Users" or "Roles" members.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Devart.SytaTor;
using Devart.SytaTor.DbObjectModels;
using Devart.SytaTor.DbObjectModels.MySql;
using Devart.SytaTor.Documenter;
using Devart.SytaTor.MySql;

namespace MySqlDocumenter
{
  internal class MySqlPermissionModelBuilder : IModelBuilder
  {
    /// <summary>
    /// The object whose permissions are built, or the principal whose privileges are listed; the
    /// privilege methods cast it to MySqlPrincipalModel.
    /// </summary>
    private IDbObjectModel targetObject;
    private DbObjectType targetType;
    public MySqlPermissionModelBuilder(
      IDbObjectModel targetObject)
    {
      this.targetObject = targetObject;
      if (targetObject == null)
        return;
      // Views are matched as Table targets. With a null target, targetType keeps its default
      // value.
      this.targetType = targetObject.Type != DbObjectType.View ? targetObject.Type : DbObjectType.Table;
    }

    public IDocModel Build(
      IDbObjectModel dbObject,
      IDocModel owner,
      BuilderContext builderContext)
    {
      MySqlPermissionModel permissionModel = (MySqlPermissionModel) dbObject;
      DocModel docModel = new DocModel("Permission");
      docModel.Owner = owner;
      // "Type" first holds the whole permission string; BuildObjectPermissions overwrites it with
      // a single action.
      docModel.AddProperty((IProperty) new IncludableProperty("Type", (object) permissionModel.PermissionType, PresentationType.Text, DocumenterSR.PropertyNameAction));
      // A user grantee is shown as name@host, e.g. name "app" and host "%" give "app@%"; any other
      // grantee shows just its name.
      if (permissionModel.Grantee.Object is MySqlUserModel)
      {
        MySqlUserModel mySqlUserModel = (MySqlUserModel) permissionModel.Grantee.Object;
        docModel.AddProperty((IProperty) new IncludableProperty("UserOwner", (object) string.Format("{0}@{1}", (object) ((DbObjectModel) mySqlUserModel).Name, (object) ((MySqlPrincipalModel) mySqlUserModel).Host), PresentationType.Text, DocumenterSR.PropertyNameOwner));
      }
      else
        docModel.AddProperty((IProperty) new IncludableProperty("UserOwner", (object) permissionModel.Grantee.Name, PresentationType.Text, DocumenterSR.PropertyNameOwner));
      return (IDocModel) docModel;
    }

    /// <summary>
    /// Users are searched before roles, so a user with the same name wins. Roles are looked up only
    /// when the owner has a "Roles" member. With no match, the property keeps its string.
    /// </summary>
    public void BuildDependencies(
      IDocModel docModel,
      IDictionary<DbObjectType, IEnumerable<IDocModel>> docCollections)
    {
      MySqlPermissionModelBuilder.OwnerNameMatcher matcher = new MySqlPermissionModelBuilder.OwnerNameMatcher();
      var property = docModel.GetProperty("UserOwner");
      matcher.ownerName = (string) property.Value;
      var owner = docModel.Owner;
      var userModel = owner.GetMemberValue<IEnumerable<IDocModel>>("Users").FirstOrDefault<IDocModel>(matcher.MatchesUser);
      if (userModel != null)
      {
        property.Value = (object) userModel;
      }
      else
      {
        if (!owner.HasMember("Roles"))
          return;
        var roleModel = owner.GetMemberValue<IEnumerable<IDocModel>>("Roles").FirstOrDefault<IDocModel>(matcher.MatchesRole);
        if (roleModel == null)
          return;
        property.Value = (object) roleModel;
      }
    }

    /// <summary>
    /// A permission matches when it points at the same object instance, or when its type, name and
    /// parent name equal the target's (ordinal, case-sensitive); &amp;&amp; binds tighter than ||.
    /// "SELECT,INSERT" yields two models, with Type "SELECT" and "INSERT".
    /// </summary>
    public IncludableList<IDocModel> BuildObjectPermissions(
      IList<IDbObjectModel> permissions,
      IDocModel owner)
    {
      IncludableList<IDocModel> includableList = new IncludableList<IDocModel>(1);
      foreach (MySqlPermissionModel permissionModel in (IEnumerable<IDbObjectModel>) permissions)
      {
        if (permissionModel.Target.Object == this.targetObject || permissionModel.Target.ObjectType == this.targetType && string.Equals(permissionModel.Target.Name, this.targetObject.Name, StringComparison.Ordinal) && string.Equals(permissionModel.Target.Parent.Name, this.targetObject.Parent.Name, StringComparison.Ordinal))
        {
          foreach (string str in permissionModel.PermissionType.Split(','))
          {
            IDocModel docModel = this.Build((IDbObjectModel) permissionModel, owner, (BuilderContext) null);
            docModel.GetProperty("Type").Value = (object) str;
            includableList.Add(docModel);
          }
        }
      }
      return includableList;
    }

    public IncludableList<DocModel> BuildSystemPrivileges()
    {
      IEnumerable<string> systemPrivileges = ((MySqlPrincipalModel) this.targetObject).SystemPrivileges;
      // Sorted by privilege name with the default string comparer. A repeated privilege name makes
      // SortedList.Add throw ArgumentException.
      SortedList<string, DocModel> sortedList = new SortedList<string, DocModel>();
      foreach (string str in systemPrivileges)
      {
        DocModel docModel = new DocModel("Permission"){ Included = true };
        docModel.AddProperty((IProperty) new IncludableProperty("Type", (object) "Grant", PresentationType.Text, DocumenterSR.PropertyNameType));
        docModel.AddProperty((IProperty) new IncludableProperty("Action", (object) str, PresentationType.Text, DocumenterSR.PropertyNameAction));
        sortedList.Add(str, docModel);
      }
      return new IncludableList<DocModel>((IEnumerable<DocModel>) sortedList.Values);
    }

    public IncludableList<DocModel> BuildObjectPrivileges()
    {
      IEnumerable<IDbObjectModel> permissions = ((MySqlPrincipalModel) this.targetObject).Permissions;
      List<ValueTuple<string, DocModel>> valueTupleList = new List<ValueTuple<string, DocModel>>();
      foreach (MySqlPermissionModel permission in permissions)
      {
        DocModel docModel = new DocModel("Permission"){ Included = true };
        // Any "GRANT" substring is replaced, so "SELECT,GRANT" becomes "SELECT,GRANT OPTION"; the
        // check is ordinal and case-sensitive.
        string permissionType = !(permission.PermissionType.IndexOf("GRANT", StringComparison.Ordinal) != -1) ? permission.PermissionType : permission.PermissionType.Replace("GRANT", "GRANT OPTION");
        // The resolved object's type is preferred; otherwise the recorded target type is used.
        DbObjectType targetType = permission.Target.Object == null ? permission.Target.ObjectType : permission.Target.Object.Type;
        docModel.AddProperty((IProperty) new IncludableProperty("Type", (object) "Grant", PresentationType.Text, DocumenterSR.PropertyNameType));
        docModel.AddProperty((IProperty) new IncludableProperty("Action", (object) permissionType, PresentationType.Text, DocumenterSR.PropertyNameAction));
        docModel.AddProperty((IProperty) new IncludableProperty("TargetName", (object) permission.Target.Name, PresentationType.Text, DocumenterSR.PropertyObjectName));
        docModel.AddProperty((IProperty) new IncludableProperty("TargetType", (object) targetType, PresentationType.Text, DocumenterSR.PropertyObjectType));
        valueTupleList.Add(new ValueTuple<string, DocModel>(MySqlPermissionModelBuilder.BuildSortKey(targetType, permission, permissionType), docModel));
      }
      // OrderBy is stable, so models with equal keys keep their input order.
      return new IncludableList<DocModel>((IEnumerable<DocModel>) valueTupleList.OrderBy<ValueTuple<string, DocModel>, string>((Func<ValueTuple<string, DocModel>, string>) (item => item.Item1)).Select<ValueTuple<string, DocModel>, DocModel>((Func<ValueTuple<string, DocModel>, DocModel>) (item => item.Item2)));
    }

    public IncludableList<DocModel> BuildRolePrivileges()
    {
      IEnumerable<IDbObjectModel> rolePrivileges = ((MySqlPrincipalModel) this.targetObject).RolePrivileges;
      List<ValueTuple<string, DocModel>> valueTupleList = new List<ValueTuple<string, DocModel>>();
      foreach (MySqlPermissionModel permission in rolePrivileges)
      {
        DocModel docModel = new DocModel("Permission"){ Included = true };
        DbObjectType targetType = permission.Target.Object == null ? permission.Target.ObjectType : permission.Target.Object.Type;
        docModel.AddProperty((IProperty) new IncludableProperty("Type", (object) "Grant", PresentationType.Text, DocumenterSR.PropertyNameType));
        docModel.AddProperty((IProperty) new IncludableProperty("TargetName", (object) permission.Target.Name, PresentationType.Text, DocumenterSR.PropertyObjectName));
        docModel.AddProperty((IProperty) new IncludableProperty("TargetType", (object) targetType, PresentationType.Text, DocumenterSR.PropertyObjectType));
        docModel.AddProperty((IProperty) new IncludableProperty("WithAdminOption", (object) permission.WithAdminOption, PresentationType.Text, MySqlDocumenterSR.PropertyNameWithAdminOption));
        // The key omits the permission type, which role privileges do not show.
        valueTupleList.Add(new ValueTuple<string, DocModel>(MySqlPermissionModelBuilder.BuildSortKey(targetType, permission), docModel));
      }
      return new IncludableList<DocModel>((IEnumerable<DocModel>) valueTupleList.OrderBy<ValueTuple<string, DocModel>, string>((Func<ValueTuple<string, DocModel>, string>) (item => item.Item1)).Select<ValueTuple<string, DocModel>, DocModel>((Func<ValueTuple<string, DocModel>, DocModel>) (item => item.Item2)));
    }

    /// <summary>
    /// Null parts concatenate as empty strings. For example, Table, parent "shop", target "orders",
    /// "SELECT" and no column give "TableshopordersSELECT".
    /// </summary>
    private static string BuildSortKey(DbObjectType targetType, MySqlPermissionModel permission, string permissionType = null) => targetType.ToString() + permission.Target?.Parent?.Name + permission.Target?.Name + permissionType + permission.TargetColumn?.Name;

    /// <summary>
    /// Holds the owner name for the two predicates used in BuildDependencies; both compare names
    /// ordinally and case-sensitively.
    /// </summary>
    private sealed class OwnerNameMatcher
    {
      public string ownerName;

      internal bool MatchesUser(IDocModel user) => string.Equals(user.Name, this.ownerName, StringComparison.Ordinal);

      internal bool MatchesRole(IDocModel role) => string.Equals(role.Name, this.ownerName, StringComparison.Ordinal);
    }
  }
}
