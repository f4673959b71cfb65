/*
 * Finds database object declarations for a Copilot request and turns them into formatted metadata
 * text plus a match count. GetMetadataAsync first checks that the context metadata is valid.
 * GetDeclarationsAsync then registers a server scope for the connection in the declaration
 * repository and builds a search strategy from the schema and object name parameters. The
 * repository search is repeated, loading missing data between attempts, until the result is
 * complete. The nested types supply that search with owner names per declaration type, name
 * filters without an editor position, and an environment limited to one scope.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Devart.ComponentModel;
using Devart.Shell;
using Devart.Shell.Integration;
using Devart.SytaTor.Copilot.Data;
using Devart.SytaTor.DeclarationRepository;
using Devart.SytaTor.LanguageService;
using Devart.SytaTor.SqlComplete;
using Devart.SytaTor.SqlComplete.Core;
using Devart.SytaTor.SqlComplete.Core.Contexts;
using Devart.SytaTor.SqlComplete.Core.Search;
using Devart.Shell.Common;

namespace Devart.SytaTor.Copilot.Metadata
{
    public class DeclarationMetadataProvider : IDbObjectMetadataProvider, IDeclarationMetadataProvider
    {
        /// <summary>
        /// Resolves the formatter, the scope factory, the name converter and the search strategy;
        /// its Id also serves as the environment's factory id.
        /// </summary>
        private readonly IIocContainer container;
        private readonly CodeContexts codeContext;
        /// <summary>
        /// Declaration types that may own the searched objects; a schema name parameter becomes a
        /// criterion only when this set contains Schema.
        /// </summary>
        private readonly BitSet owners;
        /// <summary>
        /// Declaration types being searched for, used both in the search's code context and by the
        /// formatter.
        /// </summary>
        private readonly BitSet objectType;

        public DeclarationMetadataProvider(IIocContainer container, CodeContexts codeContext, BitSet owners, BitSet objectType)
        {
            this.container = container;
            this.codeContext = codeContext;
            this.owners = owners;
            this.objectType = objectType;
        }

        protected IIocContainer Container => container;

        protected CodeContexts CodeContext => codeContext;

        protected BitSet Owners => owners;

        protected BitSet ObjectType => objectType;

        /// <summary>
        /// An invalid connection returns Empty with no lookup. For zero matches the text is empty
        /// with count 0 and the formatter is never resolved; for example, three matches give the
        /// formatter's text and a count of 3.
        /// </summary>
        public async Task<ObjectMetadataResult> GetMetadataAsync(CopilotContext context, ParametersMap parameters, System.Threading.CancellationToken cancellationToken)
        {
            if (!context.Metadata.IsValid)
                return ObjectMetadataResult.Empty;

            IEnumerable<IDeclaration> declarations = await GetDeclarationsAsync(context, parameters, cancellationToken);
            int declarationsCount = declarations.Count();

            return  declarationsCount == 0 
                ? new ObjectMetadataResult(String.Empty, declarationsCount) 
                : new ObjectMetadataResult(Container.Resolve<IDeclarationFormatter>().Format(ObjectType, declarations), declarationsCount);
        }

        /// <summary>
        /// One scope moniker, derived from the connection, is both the scope registered here and
        /// the only scope searched. The repository comes from ServiceManager, while every other
        /// service comes from the container.
        /// </summary>
        public async Task<IEnumerable<IDeclaration>> GetDeclarationsAsync(CopilotContext context, ParametersMap parameters, System.Threading.CancellationToken cancellationToken)
        {
            IDeclarationRepository _declarationRepository = ServiceManager.GetService<IDeclarationRepository>();
            string scopeMoniker = SqlCompleteUtils.GetConnectionScopeMoniker(context.Metadata.Connection);
            IScopeProviderFactory factory = Container.Resolve<IScopeProviderFactory>();
            IScopeProvider scope = factory.GetScopeProvider(
                "ServerScopeProvider",
                new ServerScopeSettings(context.Metadata.Connection, context.Metadata.Database));

            // Runs on every request and must finish before the search, which names only this
            // moniker in its scope list.
            await _declarationRepository.AddScopeAsync(scopeMoniker, scope);

            return await GetDeclarationInternalAsync(_declarationRepository, CreateSearchStrategy(context, Container.Id, scopeMoniker, new CodeContext(CodeContext, ObjectType, Owners), parameters), new() { scopeMoniker }, cancellationToken);
        }

        /// <summary>
        /// The syntax context has no position and only carries name filters. A schema filter, if
        /// any, is added before the object name filter.
        /// </summary>
        protected IDeclarationSearchStrategy<IList<IDeclaration>> CreateSearchStrategy(CopilotContext context, string provider, string scopeMoniker, ICodeContext codeContext, ParametersMap parameters)
        {
            ISyntaxContext syntaxContext = new SyntaxContextEmpty();

            // The cast always succeeds, because syntaxContext is assigned a SyntaxContextEmpty
            // just above and never reassigned.
            void setCriteria(string name)
            {
                ((SyntaxContextEmpty)syntaxContext).SearchCriteria.Add(new CriteriaInfo(name, MemberModifier.None));
            }

            if (Owners.Contains(DeclarationType.Schema))
                if (parameters.TryGet(ChatToolParameters.SchemaName.Name, out string schemaName))
                    setCriteria(schemaName);

            if (parameters.TryGet(ChatToolParameters.ObjectName.Name, out string objectName))
            {
                // Only the last part of a possibly qualified name is used; for example, if the
                // converter splits a name into the parts dbo and Orders, the criterion is Orders.
                string simpleName = Container.Resolve<ISchemaObjectNameConverter>()
                    .Split(objectName)
                    .LastOrDefault();
                // When Split yields no parts, LastOrDefault gives null and no object criterion is
                // added, so the search then runs on the other criteria alone.
                if (!String.IsNullOrEmpty(simpleName))
                    setCriteria(simpleName);
            }

            // Default owners come from IDefaultNameMapFactory, whose DefaultNameMapFactory
            // implementation seeds the connection's database name.
            return Container.Resolve<DeclarationMembersSearchStrategy>(new SearchStrategyParameters
            {
                CodeContext = codeContext,
                SyntaxContext = syntaxContext,
                DefaultOwners = Container.Resolve<IDefaultNameMapFactory>().Create(context, parameters),
                Environment = new SqlCompleteEnvirinmentDescriptor(provider, scopeMoniker),
            });
        }

        /// <summary>
        /// If the repository reports the result as incomplete, the missing part is loaded and the
        /// same strategy and scopes are searched again. This repeats until a search comes back
        /// complete, and only that complete result is returned.
        /// </summary>
        async Task<IEnumerable<IDeclaration>> GetDeclarationInternalAsync(IDeclarationRepository declarationRepository, IDeclarationSearchStrategy<IList<IDeclaration>> searchStrategy, List<string> scopes, System.Threading.CancellationToken cancellationToken)
        {
            IRepositorySearchResult<IList<IDeclaration>> searchResult = declarationRepository.GetDeclarations(searchStrategy, scopes);
            if (searchResult.IncompleteInfo.IsIncomplete)
            {
                await declarationRepository.LoadUpAsync(searchResult.IncompleteInfo);
                return await GetDeclarationInternalAsync(declarationRepository, searchStrategy, scopes, cancellationToken);
            }
            return searchResult.Result;
        }

        /// <summary>
        /// Holds, per declaration type, one current owner and a list of extra default owner names.
        /// Names are matched through the converter's Compare, so equality follows its rules rather
        /// than ordinal string comparison.
        /// </summary>
        internal class DefaultNameMap : IDefaultNameMap, ICloneable
        {
            private readonly SortedList<BitSet, string> currentOwners;
            /// <summary>
            /// Stays null until the first Add, which is why every reader checks for null.
            /// </summary>
            private SortedList<BitSet, List<string>> defaultOwners;
            private readonly ISchemaObjectNameConverter converter;

            public DefaultNameMap(IIocContainer c)
            {
                currentOwners = new SortedList<BitSet, string>(2);
                converter = c.Resolve<ISchemaObjectNameConverter>();
            }

            /// <summary>
            /// The sorted lists are copied, but each per-type List&lt;string&gt; value is the same
            /// object in the source and the copy, so Add on an existing type in one map also shows
            /// up in the other.
            /// </summary>
            DefaultNameMap(DefaultNameMap source)
            {
                currentOwners = new SortedList<BitSet, string>(source.currentOwners);

                if (source.defaultOwners != null)
                    defaultOwners = new SortedList<BitSet, List<string>>(source.defaultOwners);

                if (source.converter != null)
                    converter = source.converter;
            }

            /// <summary>
            /// A new type gets a fresh list. A name that compares equal to a stored one is skipped;
            /// for example, adding "master" twice to Database keeps one entry.
            /// </summary>
            public void Add(BitSet type, string name)
            {
                if (defaultOwners == null)
                    defaultOwners = new SortedList<BitSet, List<string>>(2);

                if (!defaultOwners.TryGetValue(type, out var defaultOwnerValue))
                {
                    defaultOwnerValue = new List<string>();
                    defaultOwners.Add(type, defaultOwnerValue);
                }
                else if (defaultOwnerValue.Exists(n => converter.Compare(n, name, false) == 0))
                    // avoid duplicates
                    return;

                defaultOwnerValue.Add(name);
            }

            public string GetCurrentOwner(BitSet type)
            {
                // Returns null when no current owner was set for the type.
                if (!currentOwners.TryGetValue(type, out var ret))
                    return null;
                return ret;
            }

            // Summary:
            //     Returns an enumerator that returns types and current owners.
            //
            // Returns:
            //     An enumerator that returns types and current owners.
            public IEnumerable<KeyValuePair<BitSet, string>> GetCurrentOwners()
            {
                // Pairs come out in the sorted key order of currentOwners.
                foreach (KeyValuePair<BitSet, string> owner in currentOwners)
                    yield return new KeyValuePair<BitSet, string>(owner.Key, owner.Value);
            }

            //
            // Summary:
            //     Returns an enumerator that returns default owners of the specified type.
            //
            // Parameters:
            //   type:
            //     Declaration type.
            //
            // Returns:
            //     An enumerator that returns default owners of the specified type.
            public IEnumerable<string> GetDefaultOwners(BitSet type)
            {
                // The current owner is yielded first, then the stored defaults, with no
                // de-duplication between the two. After DefaultNameMapFactory.Create, for example,
                // the database name appears twice for Database.
                if (currentOwners.TryGetValue(type, out var currentOwner))
                    yield return currentOwner;

                if (defaultOwners != null && defaultOwners.TryGetValue(type, out List<string> values))
                    foreach (var value in values)
                        yield return value;
            }

            //
            // Summary:
            //     Defines whether the specified name belongs to the default owner of the specified
            //     type.
            //
            // Parameters:
            //   type:
            //     Declaration type.
            //
            //   name:
            //     Name to check.
            //
            // Returns:
            //     true if the specified name belongs to the default owner; false otherwise.
            public bool IsDefaultOwner(BitSet type, string name)
            {
                // The current owner is checked first, then the default list, with the same
                // converter comparison in both steps.
                if (currentOwners.TryGetValue(type, out string curOwner) && converter.Compare(name, curOwner, false) == 0)
                    return true;

                List<string> value = null;
                defaultOwners?.TryGetValue(type, out value);

                return value != null && value.Exists(n => converter.Compare(n, name, false) == 0);
            }

            //
            // Summary:
            //     Sets current owner.
            //
            // Parameters:
            //   type:
            //     Declaration type.
            //
            //   value:
            //     Current owner value. Null and empty strings are ignored.
            public void SetCurrentOwner(BitSet type, string value)
            {
                // A later non-empty value replaces the earlier owner for the same type.
                if (!string.IsNullOrEmpty(value))
                    currentOwners[type] = value;
            }

            //
            // Summary:
            //     Sets current owner.
            //
            // Parameters:
            //   type:
            //     Declaration type.
            //
            //   source:
            //     A real source of a current owner.
            public void SetCurrentOwner(BitSet type, Func<string> source)
            {
                // The delegate is called immediately, and its result is stored as is, including
                // null or empty, unlike the string overload.
                currentOwners[type] = source();
            }

            /// <summary>
            /// Produced by the copy constructor, so the inner name lists are shared as described
            /// there.
            /// </summary>
            public object Clone()
            {
                return new DefaultNameMap(this);
            }
        }

        /// <summary>
        /// Every position is Point.Empty and Contains accepts any point, so a position check never
        /// filters anything; only SearchCriteria carries data.
        /// </summary>
        internal class SyntaxContextEmpty : ISyntaxContext
        {
            private readonly List<CriteriaInfo> criteria = new();

            public List<CriteriaInfo> SearchCriteria
            {
                get
                {
                    return criteria;
                }
            }

            public System.Drawing.Point DisplayStart
            {
                get
                {
                    return System.Drawing.Point.Empty;
                }
            }

            public System.Drawing.Point Start
            {
                get
                {
                    return System.Drawing.Point.Empty;
                }
            }

            public System.Drawing.Point End
            {
                get
                {
                    return System.Drawing.Point.Empty;
                }
            }

            public System.Drawing.Point Position
            {
                get
                {
                    return System.Drawing.Point.Empty;
                }
            }

            public bool Contains(System.Drawing.Point pos)
            {
                return true;
            }
        }

        /// <summary>
        /// Limits the search environment to one scope: the active scope is also the only legal
        /// scope.
        /// </summary>
        internal class SqlCompleteEnvirinmentDescriptor : ISqlCompleteEnvironmentDescriptor
        {
            private readonly string provider;
            private readonly string scopeMoniker;
            private readonly IList<string> legalScopes;

            public SqlCompleteEnvirinmentDescriptor(string provider, string scopeMoniker)
            {
                this.provider = provider;
                this.scopeMoniker = scopeMoniker;
                this.legalScopes = new List<string> { scopeMoniker };
            }

            public string FactoryId => provider;

            public string ActiveScope => scopeMoniker;

            public IList<string> LegalScopes => legalScopes;

            /// <summary>
            /// Any caller reaching this member, GetDefaultOwners or GetScriptState gets
            /// NotSupportedException; default owners for this search are passed through
            /// SearchStrategyParameters.DefaultOwners.
            /// </summary>
            public IDataConnectionSupport ConnectionSupport => throw new NotSupportedException();

            public IDefaultNameMap GetDefaultOwners(System.Drawing.Point pos)
            {
                throw new NotSupportedException();
            }

            public ISqlScriptState GetScriptState(System.Drawing.Point pos)
            {
                throw new NotSupportedException();
            }
        }
    }
}
