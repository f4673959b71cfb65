/*
 * Adapts the shared dependency builder to MySQL by narrowing what the base produces. Server users
 * are described along with each database. Sequences, users and database roles stay out of
 * depends-on lists, and users and roles stay out of used-by lists. Package routine declarations
 * are not objects of their own, and a package does not depend on objects owned under its own name.
 * The server's user and role collections are added to the lookup before the base collections.
 */
using System.Collections.Generic;
using System.Linq;
using Devart.SytaTor;
using Devart.SytaTor.Compare;
using Devart.SytaTor.DbObjectModels.MySql;
using Devart.SytaTor.Documenter;
using Devart.Shell;

namespace Devart.SytaTor.Documenter.MySql
{
    internal class MySqlDependenciesBuilder : DependeciesBuilder
    {
        public MySqlDependenciesBuilder(IIocContainer container)
            : base(container)
        {
            base.groupNames.Add("Database");
            base.groupNames.Add("Table");
            base.groupNames.Add("View");
            base.groupNames.Add("Procedure");
            base.groupNames.Add("Function");
            base.groupNames.Add("Trigger");
            base.groupNames.Add("Event");
            base.groupNames.Add("User");
            base.groupNames.Add("Sequence");
            base.groupNames.Add("Package");
            base.groupNames.Add("PackageBody");
        }

        protected override void FillDescribedObjects(IDbObjectModel objectModel, IDictionary<string, IList<IDbObject>> dbObjects, IServerInformation context)
        {
            base.FillDescribedObjects(objectModel, dbObjects, context);
            // Only a database takes the extra step: after the base fills in the database, the
            // users of its parent server are described as well. The database's parent object must
            // be a MySqlServerModel for the cast to succeed.
            if (objectModel.Type != DbObjectType.Database)
            {
                return;
            }
            var members = ((MySqlServerModel)objectModel.Parent.Object).Members;
            foreach (IDbObjectModel membersOfType in members.GetMembersOfType(DbObjectType.User))
            {
                FillDescribedObject(membersOfType, dbObjects, context);
            }
        }

        protected override DocModelIdentifier GenerateDocModelIdentifier(string databasePrefix, IDbObject depObject)
        {
            // MySQL full names are quoted (`db`.`name`); the documentation names an object of the
            // database by its own name.
            DocModelIdentifier identifier = base.GenerateDocModelIdentifier(databasePrefix, depObject);
            if (depObject.OwnerObject == null)
            {
                identifier.Name = depObject.Name;
            }
            return identifier;
        }

                protected override bool IsSupportedDependsOn(string type)
        {
            DbObjectType dbObjectType = DbObjectType.FromString(type);
            // Sequences, users and database roles are never listed under Depends On, and the base
            // decides for every other type. The Used By check below still lets sequences through.
            if (dbObjectType != DbObjectType.Sequence && dbObjectType != DbObjectType.User && dbObjectType != DbObjectType.DatabaseRole)
            {
                return base.IsSupportedDependsOn(type);
            }
            return false;
        }

        protected override bool IsSupportedUsedBy(string type)
        {
            DbObjectType dbObjectType = DbObjectType.FromString(type);
            if (dbObjectType != DbObjectType.User && dbObjectType != DbObjectType.DatabaseRole)
            {
                return base.IsSupportedUsedBy(type);
            }
            return false;
        }

        protected override bool IsSupportedObject(IDbObjectModel objectModel, string type)
        {
            if (base.IsSupportedObject(objectModel, type))
            {
                // Package routine declarations are rejected even when the base accepts them.
                // MySqlPackageModelBuilder documents them inside their package instead.
                return objectModel.GetType() != typeof(MySqlPackageRoutineDeclarationModel);
            }
            return false;
        }

        protected override void ExtractCollections(IDictionary<string, IList<IDocModel>> elements, IDocModel element)
        {
            // Users and roles are taken from the element's server and stored under the singular
            // keys User and Role. If there is no server, or either member is missing, that
            // collection is left out.
            IDocModel server = element.GetServer();
            if (server != null)
            {
                if (server.HasMember("Users"))
                {
                    elements.Add("User", server.GetMembers<IDocModel>("Users").ToList());
                }
                if (server.HasMember("Roles"))
                {
                    elements.Add("Role", server.GetMembers<IDocModel>("Roles").ToList());
                }
            }
            base.ExtractCollections(elements, element);
        }

        protected override bool ValidateDependency(DocModelIdentifier identifier, DocModelIdentifier dependencyIdentifier, DependencyInfo dependency, IDictionary<string, IList<IDbObject>> dbObjects)
        {
            // A dependency is kept only if the base accepts it and it is not a package depending
            // on something owned under its own name. For example, package P depending on a routine
            // whose owner is P is dropped.
            if (!base.ValidateDependency(identifier, dependencyIdentifier, dependency, dbObjects) || (identifier.ObjectType == "Package" && dependency.DbObject.Name == dependency.DependsOn.Owner))
            {
                return false;
            }
            return true;
        }
    }
}
