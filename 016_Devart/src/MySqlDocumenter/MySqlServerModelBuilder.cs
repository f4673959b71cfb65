/*
 * Builds the documentation model of a MySQL server, either as an empty skeleton or from a server
 * object model. The skeleton overload makes one placeholder database, user and role through their
 * own builders and adds a ServerProperties entry with no value. The model overload builds child
 * databases, users and roles with builders taken from the provider by each member's type. It sorts
 * databases with information_schema first and attaches nine server attributes. It then asks the
 * user and role builders to resolve dependencies against the finished user and role lists. Servers
 * below version 50000 keep empty collections and a suffixed name.
 */
namespace MySqlDocumenter;

using System.Collections.Generic;
using Devart.SytaTor;
using Devart.SytaTor.DbObjectModels;
using Devart.SytaTor.DbObjectModels.MySql;
using Devart.SytaTor.Documenter;
using Devart.SytaTor.MySql;
using Devart.Shell;

/// <summary>
/// The provider passed to the constructor is used only by the model overload and the dependency
/// pass, and the text cache only by the skeleton overload.
/// </summary>
internal class MySqlServerModelBuilder : IModelBuilder, IEmptyModelBuilder
{
    public MySqlServerModelBuilder(IModelBuilderProvider modelBuilderProvider, ITextCache textCache)
    {
        this.modelBuilderProvider = modelBuilderProvider;
        this.textCache = textCache;
    }

    /// <summary>
    /// Supplies a builder for each DbObjectType: for child databases, users and roles, and again
    /// for the dependency pass.
    /// </summary>
    private IModelBuilderProvider modelBuilderProvider;
    private ITextCache textCache;

    // Build empty server with Databases/Users/Roles.
    public IDocModel Build(IDocModel owner)
    {
        var result = new DocModel(DbObjectType.Server.ToString());
        result.Owner = owner;

        #region Databases

        // The database builder gets a null provider because only its owner-only Build is called.
        // Each placeholder below is wrapped in a one-item list and a named collection before it
        // becomes a member of the server.
        var databaseModelBuilder = new MySqlDatabaseModelBuilder(null, this.textCache);
        var modelDatabase = (DocModel)databaseModelBuilder.Build((IDocModel)result);
        var databaseList = new List<DocModel>(1)
        {
            modelDatabase
        };

        var databaseCollection = new DocModelCollection
        {
            Name = "Databases",
        };
        databaseCollection.AddObjects((IEnumerable<IDocModel>)databaseList, DocumenterSR.Objects, PresentationType.Collection, false);
        var databaseProperty = new Property("Databases", databaseCollection, PresentationType.Collection, true,
            DocumenterSR.PropertyNameDatabases);

        result.AddMember(databaseProperty);

        #endregion Databases

        #region Users

        var userModelBuilder = new Devart.SytaTor.Documenter.MySql.ModelBuilder.UserModelBuilder(this.textCache);
        var modelDatabaseUser = (DocModel)userModelBuilder.Build((IDocModel)result);
        var databaseUserList = new List<DocModel>(1)
        {
            modelDatabaseUser
        };

        var databaseUserCollection = new DocModelCollection
        {
            Name = "Users",
        };
        databaseUserCollection.AddObjects((IEnumerable<IDocModel>)databaseUserList, DocumenterSR.Objects, PresentationType.Collection, false);
        var databaseUsersProperty = new Property("Users", databaseUserCollection, PresentationType.Collection, true,
            MySqlDocumenterSR.PropertyNameUsers);

        result.AddMember(databaseUsersProperty);

        #endregion Users

        #region Roles

        var databaseRoleModelBuilder = new Devart.SytaTor.Documenter.MySql.ModelBuilder.Data.Role.RoleModelBuilder(this.textCache);
        var modelDatabaseRole = (DocModel)databaseRoleModelBuilder.Build((IDocModel)result);
        var databaseRoleList = new List<DocModel>(1)
        {
            modelDatabaseRole
        };

        var databaseRoleCollection = new DocModelCollection
        {
            Name = "Roles",
        };
        databaseRoleCollection.AddObjects((IEnumerable<IDocModel>)databaseRoleList, DocumenterSR.Objects, PresentationType.Collection, false);
        var databaseRoleProperty = new Property("Roles", databaseRoleCollection, PresentationType.Collection, true,
            MySqlDocumenterSR.PropertyNameRoles);

        result.AddMember(databaseRoleProperty);

        #endregion Roles

        // The value is null in the skeleton; the model overload gives the same property name an
        // IncludableList of server attributes.
        var serverProperties = new IncludableProperty("ServerProperties", null, PresentationType.ShortHands, true,
            DocumenterSR.PropertyNameProperties);
        result.AddMember(serverProperties);

        return result;
    }

    public IDocModel Build(IDbObjectModel model, IDocModel owner, BuilderContext context)
    {
        var serverModel = (MySqlServerModel)model;
        var result = new DocModel(DbObjectType.Server.ToString());
        // Falls back to ServerName when UID is null or empty, so the server model always gets an
        // id.
        result.Id = string.IsNullOrEmpty(serverModel.UID) ? serverModel.ServerName : serverModel.UID;
        result.Name = serverModel.ServerName;
        result.Owner = owner;
        result.ImageId = 836;

        // A server below 50000 is still documented: " (Not Supported)" is appended to its name,
        // IsSupport is false, and every child loop below skips its members, leaving empty
        // collections.
        bool isSupported = serverModel.ServerVersion >= 50000;
        if (!isSupported)
            result.Name += " (Not Supported)";

        result.AddProperty(new Property("IsSupport", isSupported, false));

        // ServerInformation also decides later whether a Roles property is added at all.
        var serverInformation = model.Location.FindConnectionSupport().ServerInformation;
        result.AddProperty(new Property("ServerInformation", serverInformation, false));

        var list = serverModel.Members.GetMembersOfType(DbObjectType.Database);
        var modelDatabaseList = new List<DocModel>(list.Count);
        foreach (var model2 in list)
        {
            if (isSupported)
            {
                // Databases are built with the context exactly as given, which may be null,
                // whereas users and roles get a created context when none is passed. Owner is set
                // again after Build returns.
                var databaseModel = (DocModel)this.modelBuilderProvider.GetBuilder(model2.Type).Build(model2, (IDocModel)result, context);
                databaseModel.Owner = result;
                modelDatabaseList.Add(databaseModel);
            }
        }

        // A server with databases sales, INFORMATION_SCHEMA and app ends up ordered
        // INFORMATION_SCHEMA, app, sales.
        modelDatabaseList.Sort(new Comparer());

        var databaseCollection = new DocModelCollection();
        databaseCollection.Name = "Databases";
        databaseCollection.DisplayName = DocumenterSR.PropertyNameDatabases;
        databaseCollection.ImageId = 828;
        databaseCollection.AddObjects(modelDatabaseList, DocumenterSR.PropertyNameDatabases, PresentationType.Collection, true);
        result.AddMember(new IncludableProperty("Databases", databaseCollection, PresentationType.Collection, true,
            DocumenterSR.PropertyNameDatabases));

        list = serverModel.Members.GetMembersOfType(DbObjectType.User);
        var modelDatabaseUserList = new List<DocModel>(list.Count);
        // A context is created only when there are users to build and the caller passed none; the
        // Users property is added even when its collection is empty.
        if (list.Count > 0)
        {
            var userContext = context ?? new BuilderContext(ServiceManager.GetContainer(Constants.MySqlProviderId), model.Location.FindConnectionSupport());

            foreach (var model2 in list)
            {
                if (isSupported)
                {
                    var databaseUserModel = (DocModel)this.modelBuilderProvider.GetBuilder(model2.Type).Build(model2, (IDocModel)result, userContext);
                    databaseUserModel.Owner = result;
                    modelDatabaseUserList.Add(databaseUserModel);
                }
            }
        }

        var databaseUserCollection = new DocModelCollection();
        databaseUserCollection.Name = "Users";
        databaseUserCollection.DisplayName = MySqlDocumenterSR.PropertyNameUsers;
        databaseUserCollection.ImageId = 828;
        databaseUserCollection.AddObjects(modelDatabaseUserList, DocumenterSR.Objects, PresentationType.Collection, true);
        result.AddMember(new IncludableProperty("Users", databaseUserCollection, PresentationType.Collection, true,
            MySqlDocumenterSR.PropertyNameUsers));

        // Stays null when the server does not report DatabaseRole support; in that case the Roles
        // property is left out entirely rather than added empty.
        List<DocModel> modelDatabaseRoleList = null;

        if (serverInformation.IsPropertySupported("DatabaseRole"))
        {
            list = serverModel.Members.GetMembersOfType(DbObjectType.DatabaseRole);
            modelDatabaseRoleList = new List<DocModel>(list.Count);

            if (list.Count > 0)
            {
                var roleContext = context ?? new BuilderContext(ServiceManager.GetContainer(Constants.MySqlProviderId), model.Location.FindConnectionSupport());

                foreach (var model2 in list)
                {
                    if (isSupported)
                    {
                        var databaseRoleModel = (DocModel)this.modelBuilderProvider.GetBuilder(model2.Type).Build(model2, (IDocModel)result, roleContext);
                        databaseRoleModel.Owner = result;
                        modelDatabaseRoleList.Add(databaseRoleModel);
                    }
                }
            }

            var databaseRoleCollection = new DocModelCollection();
            databaseRoleCollection.Name = "Roles";
            databaseRoleCollection.DisplayName = MySqlDocumenterSR.PropertyNameRoles;
            databaseRoleCollection.ImageId = 828;
            databaseRoleCollection.AddObjects(modelDatabaseRoleList, DocumenterSR.Objects, PresentationType.Collection, true);
            result.AddMember(new IncludableProperty("Roles", databaseRoleCollection, PresentationType.Collection, true,
                MySqlDocumenterSR.PropertyNameRoles));
        }

        // The list is attached to the server first and filled afterwards with nine attributes, all
        // shown as inline text.
        var serverProperties = new IncludableList<IProperty>(10);
        result.AddMember(new IncludableProperty("ServerProperties", serverProperties, PresentationType.ShortHands,
            true, DocumenterSR.PropertyNameProperties));

        serverProperties.Add(new IncludableProperty("ProductName", serverModel.ProductName, PresentationType.InlineText, DocumenterSR.PropertyNameProduct));
        serverProperties.Add(new IncludableProperty("Version", serverModel.Version, PresentationType.InlineText,
            DocumenterSR.PropertyNameVersion));
        serverProperties.Add(new IncludableProperty("VersionComment", serverModel.VersionComment,
            PresentationType.InlineText, MySqlDocumenterSR.PropertyNameVersionComment));
        serverProperties.Add(new IncludableProperty("VersionCompileMachine", serverModel.VersionCompileMachine,
            PresentationType.InlineText, MySqlDocumenterSR.PropertyNameVersionCompileMachine));
        // VersionCompileOs takes its value from Platform, and BaseDirectory below takes its value
        // from RootDirectory.
        serverProperties.Add(new IncludableProperty("VersionCompileOs", serverModel.Platform,
            PresentationType.InlineText, MySqlDocumenterSR.PropertyNameLVersionCompileOs));
        serverProperties.Add(new IncludableProperty("Collation", serverModel.CollationName, PresentationType.InlineText,
            DocumenterSR.PropertyNameCollationName));
        serverProperties.Add(new IncludableProperty("Hostname", serverModel.Hostname, PresentationType.InlineText,
            MySqlDocumenterSR.PropertyNameHostname));
        serverProperties.Add(new IncludableProperty("Port", serverModel.Port, PresentationType.InlineText,
            MySqlDocumenterSR.PropertyNamePort));
        serverProperties.Add(new IncludableProperty("BaseDirectory", serverModel.RootDirectory, PresentationType.InlineText,
            MySqlDocumenterSR.PropertyNameBaseDirectory));

        // Only non-empty lists become entries; with users present but roles unsupported, the
        // dictionary holds only User, and the null-conditional keeps the null role list from being
        // tested as a count.
        var dependencyData = new Dictionary<DbObjectType, IEnumerable<IDocModel>>(2);
        if (modelDatabaseUserList.Count > 0)
            dependencyData.Add(DbObjectType.User, modelDatabaseUserList);

        if (modelDatabaseRoleList?.Count > 0)
            dependencyData.Add(DbObjectType.DatabaseRole, modelDatabaseRoleList);

        // Runs only after every user and role model exists, so each dependency call sees complete
        // lists rather than partial ones.
        this.BuildAllDependencies(dependencyData);

        return result;
    }
    
    /// <summary>
    /// For each type key, looks up that type's builder once and calls its BuildDependencies on
    /// every model of that type, passing the whole dictionary to each call.
    /// </summary>
    private void BuildAllDependencies(IDictionary<DbObjectType, IEnumerable<IDocModel>> dependencyData)
    {
        foreach (var typeKey in dependencyData.Keys)
        {
            var builder = this.modelBuilderProvider.GetBuilder(typeKey);
            foreach (var model in dependencyData[typeKey])
            {
                builder.BuildDependencies(model, dependencyData);
            }
        }
    }

    /// <summary>
    /// A server contributes no dependencies of its own; this method is empty.
    /// </summary>
    public void BuildDependencies(IDocModel result, IDictionary<DbObjectType, IEnumerable<IDocModel>> dependencyData)
    {
    }

    private class Comparer : IComparer<DocModel>
    {
        /// <summary>
        /// Returns 0 when both names are information_schema in any case spelling and puts that name
        /// before every other name. Otherwise it falls back to string.CompareTo, which is
        /// culture-sensitive and case-aware, so two names that differ only in case still get a
        /// fixed order.
        /// </summary>
        public int Compare(DocModel x, DocModel y)
        {
            if (string.Compare(y.Name, "information_schema", true) == 0 &&
                string.Compare(x.Name, "information_schema", true) == 0)
                return 0;

            if (string.Compare(y.Name, "information_schema", true) == 0)
                return 1;

            if (string.Compare(x.Name, "information_schema", true) == 0)
                return -1;

            return x.Name.CompareTo(y.Name);
        }
    }
}
