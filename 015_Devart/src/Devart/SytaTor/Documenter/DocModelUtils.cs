/*
 * Walks documentation model trees and provides overridable defaults for building documentation.
 * The static ExtractCollections overloads gather non-empty collections from a model's members,
 * descending only into collections that have no first object. GetDatabasesForDocumentation
 * collects the included databases of included servers. The virtual members resolve a token source
 * provider, accept every model as valid, set script options and return uids unchanged, so a
 * subclass can replace each step.
 */
using System.Collections.Generic;
using System.Linq;
using Devart.SytaTor.Compare;
using Devart.Shell;
using Devart.SytaTor.LanguageService;

namespace Devart.SytaTor.Documenter
{
    public class DocModelUtils
    {
        public DocModelUtils(IIocContainer container)
        {
            Сontainer = container;
        }

        protected IIocContainer Сontainer { get; private set; }

        public static void ExtractCollections(List<IDocModelCollection> collections, IDocModel docModel)
        {
            foreach (var member in docModel.Members)
            {
                var collection = member.Value as IDocModelCollection;
                if (collection != null)
                {
                    // A collection whose first object is non-null is taken whole and not searched
                    // further. A collection that is empty, or whose first object is null, is
                    // searched through its own members instead.
                    if (collection.Objects.FirstOrDefault() != null)
                    {
                        collections.Add(collection);
                        continue;
                    }
                    ExtractCollections(collections, collection);
                }
            }
        }

        public static void ExtractCollections(IDictionary<string, IList<IDocModel>> collections, IDocModel docModel)
        {
            foreach (var member in docModel.Members)
            {
                // Only the concrete DocModelCollection counts here, while the list overload
                // accepts any IDocModelCollection.
                var collection = member.Value as DocModelCollection;
                if (collection != null)
                {
                    var firstValue = collection.Objects.FirstOrDefault();
                    if (firstValue != null)
                    {
                        IList<IDocModel> collectionValues = null;
                        // Objects are grouped under the ObjectType of the collection's first
                        // object only. Two collections whose first objects both have type "X"
                        // append to one list, whatever the types of their later objects.
                        if (collections.ContainsKey(firstValue.ObjectType))
                            collectionValues = collections[firstValue.ObjectType];
                        else
                        {
                            collectionValues = new List<IDocModel>();
                            collections.Add(firstValue.ObjectType, collectionValues);
                        }
                        foreach (var item in collection.Objects.ToArray()) collectionValues.Add(item);

                        continue;
                    }
                    ExtractCollections(collections, collection);
                }
            }
        }

        public static IEnumerable<IDocModel> GetDatabasesForDocumentation(IDocModel rootModel)
        {
            IEnumerable<IDocModel> servers = rootModel.GetMemberValue<IEnumerable<IDocModel>>("Servers");
            List<IDocModel> result = new List<IDocModel>(5);
            foreach (var server in servers)
            {
                // Each server must implement IIncludable, or this cast throws. Excluded servers
                // contribute nothing.
                if (!((IIncludable)server).Included)
                    continue;

                var col = server as DocModelCollection;
                if (col != null)
                {
                    AddDatabasesFromCollection(result, col);
                    // When a server entry is itself a collection its databases are taken and the
                    // loop moves on to the next server.
                    continue;
                }
                // A server that is not itself a collection contributes every DocModelCollection
                // among its members, merged in member order.
                foreach (var member in server.Members)
                {
                    var tmp = member.Value as DocModelCollection;
                    if (tmp != null)
                    {
                        AddDatabasesFromCollection(result, tmp);
                    }
                }
            }

            return result;
        }

        private static void AddDatabasesFromCollection(List<IDocModel> result, DocModelCollection docModelCollection)
        {
            if (docModelCollection != null)
            {
                foreach (var database in docModelCollection)
                {
                    // Each item must implement IIncludable. Only included items are kept, in
                    // collection order.
                    if (((IIncludable)database).Included)
                        result.Add(database);
                }
            }
        }

        public virtual ITokenSourceProvider GetTokenSourceProvider(IDocModel serverModel)
        {
            // The server model is ignored here, and the provider comes from the container alone.
            return Сontainer.Resolve<ITokenSourceProvider>();
        }

        public virtual bool IsValidDocModel(IDocModel model, out string errorMessage)
        {
            errorMessage = null;
            return true;
        }

        public virtual void TuneDocModelSqlScriptOption(ISchemaComparisonOptions options)
        {
            options.SetValue("ExcludeComments", true);
            options.SetValue("IncludeUseDatabase", false);
            // Backup is turned off only when the option set supports it. The other options are set
            // unconditionally.
            if (options.IsOptionSupported("BackupDatabase"))
                options.SetValue("BackupDatabase", false);
            options.SetValue("ExecuteAsSingleTransaction", false);
            options.SetValue("ExcludeDependencies", true);
            options.SetValue("DisableDependencyAnalysis", true);
            options.SetValue("PureScript", true);
        }

        public virtual string ValidateUidForDocModlel(string uid)
        {
            return uid;
        }
    }
}
