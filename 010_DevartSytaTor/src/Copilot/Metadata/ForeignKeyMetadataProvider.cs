using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Devart.SytaTor.Copilot.Data;
using Devart.SytaTor.DeclarationRepository;
using Devart.SytaTor.SqlComplete;
using Devart.Shell;


namespace Devart.SytaTor.Copilot.Metadata
{
	/// <summary>
	/// Represents a provider for retrieving foreign key metadata.
	/// </summary>
	public class ForeignKeyMetadataProvider : IDbObjectMetadataProvider
	{
		#region Constructor(s)

		/// <summary>
		/// Initializes a new instance of the <see cref="ForeignKeyMetadataProvider"/> class.
		/// </summary>
		/// <param name="container">The (<see cref="IIocContainer"/>)IOC container.</param>
		public ForeignKeyMetadataProvider(IIocContainer container)
		{
			Container = container;
			CodeContext = CodeContexts.ForeignKey;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets the (<see cref="IIocContainer"/>)IOC container.
		/// </summary>
		/// <value>The (<see cref="IIocContainer"/>)IOC container.</value>
		protected IIocContainer Container { get; }

		/// <summary>
		/// Gets the code context of the provider which specifies the type of SQL objects to be identified.
		/// </summary>
		/// <value>
		/// The mask <see cref="CodeContexts"/> value that indicates the type of SQL objects
		/// to be identified using the underlying SQL parser.
		/// </value>
		protected CodeContexts CodeContext { get; }

		/// <summary>
		/// Gets the name of the "TableName" argument within the <see cref="ForeignKeyMetadataProvider"/> class.
		/// </summary>
		protected string TableNameArgument { get; }

		#endregion

		#region Method(s)

		/// <summary>
		/// Asynchronously retrieves metadata for a specified database object using the provided context and parameters.
		/// </summary>
		/// <param name="context">The <see cref="CopilotContext"/> containing metadata connection information and other relevant data.</param>
		/// <param name="parameters">The <see cref="ParametersMap"/> containing parameters required to identify the object for which metadata is to be retrieved.</param>
		/// <param name="cancellationToken">A token to monitor for cancellation requests.</param>
		/// <returns>A task that represents the asynchronous operation. The task result contains the <see cref="ObjectMetadataResult"/> with the retrieved metadata information.</returns>
		public async Task<ObjectMetadataResult> GetMetadataAsync(CopilotContext context, ParametersMap parameters,
			CancellationToken cancellationToken)
		{
			// Without valid connection metadata there is nothing to query, so the Empty result
			// with null text is returned instead of a "not found" message.
			if (!context.Metadata.IsValid)
				return ObjectMetadataResult.Empty;

			var formatter = Container.Resolve<IDeclarationFormatter>();
			var nameConverter = Container.Resolve<ISchemaObjectNameConverter>();

			// Only the schema filter is passed, so all tables of that schema come back and the
			// name match happens below.
			var tables = await GetTablesAsync(context, parameters, cancellationToken);

			// Checked after the await so a cancelled request does not go on to scan the foreign
			// keys.
			cancellationToken.ThrowIfCancellationRequested();

			var tableName = parameters.Get(ChatToolParameters.ObjectName.Name);
			// Names are compared case-sensitively. If several tables match, the first one wins.
			var table = tables.FirstOrDefault(t => EqualNames(nameConverter, t.Name, tableName));
			if (table != null)
			{
				var repository = ServiceManager.GetService<IDeclarationRepository>();
				var connectionMoniker = SqlCompleteUtils.GetConnectionScopeMoniker(context.Metadata.Connection);
				var resolver = Container.Resolve<IDeclarationResolver>(new ConnectionIdArgument(Container.Id, connectionMoniker));
				var serverScopeProvider = Container.Resolve<IScopeProviderFactory>().GetScopeProvider(nameof(ServerScopeProvider), new ServerScopeSettings(context.Metadata.Connection, context.Metadata.Database));

				// The scope is keyed by the connection moniker. Its foreign keys cover the whole
				// server scope, not just this table, so the loop below filters them.
				var scope = repository.AddScope(connectionMoniker, serverScopeProvider);
				var foreignKeys = new List<IDeclaration>(scope.GetDeclarations(DeclarationType.ForeignKey));
				var defaultNameMap = Container.Resolve<IDefaultNameMapFactory>().Create(context, parameters);

				var keys = new List<IForeignKey>();
				var references = new List<IForeignKey>();

				foreach (IForeignKey key in foreignKeys)
				{
					// Only keys whose resolved reference ends with this table's name are resolved
					// again with the default name map. Other keys are not resolved here.
					if (IsReferencedTable(nameConverter, key, table))
					{
						resolver.Resolve(key, defaultNameMap, false);
					}

					// Keys with no columns on either side are left out of both lists.
					if (key.Columns.Count != 0 && key.ReferencedColumns.Count != 0)
					{
						// Matching is by instance. Because of the else-if, a self-referencing key
						// goes only into keys, never into references.
						if (key.Parent == table)
						{
							keys.Add(key);
						}
						else if (key.ReferencedDeclaration == table)
						{
							references.Add(key);
						}
					}

					// Checked on each key because the loop walks every foreign key in the scope.
					cancellationToken.ThrowIfCancellationRequested();
				}

				var keysInfos = formatter.Format(DeclarationType.ForeignKey, keys);
				var referencesInfos = formatter.Format(DeclarationType.DeclarationReferences, references);
				// The shape is "Foreign Key Constraints: <keys>, Other Relations: <references>".
				// Both labels are written even when a list is empty.
				var metadatText = "Foreign Key Constraints: " + keysInfos + ", Other Relations: " + referencesInfos;
				return new(metadatText);
			}
			// Returned when no table in the schema matches the requested name.
			return new("foreign key not found");
		}
		/// <summary>
		/// Retrieves a collection of table declarations asynchronously.
		/// </summary>
		/// <param name="context">A <see cref="CopilotContext"/> for the declarations retrieval.</param>
		/// <param name="parameters">A <see cref="ParametersMap"/> for the declarations retrieval.</param>
		/// <param name="cancellationToken">A <see cref="CancellationToken"/> that can be used to cancel the asynchronous operation.</param>
		/// <returns>
		/// A task that represents the asynchronous operation.
		/// The task result contains an <see cref="IEnumerable{IDeclaration}"/> representing the collection of table declarations.
		/// </returns>
		protected virtual async Task<IEnumerable<IDeclaration>> GetTablesAsync(CopilotContext context,
			ParametersMap parameters, CancellationToken cancellationToken)
		{
			// GetMetadataProvider throws NotSupportedException if no Table provider is registered.
			// The cast throws if the registered provider is not an IDeclarationMetadataProvider.
			var tableProvider = (IDeclarationMetadataProvider)Container.Resolve<ICopilotMetadataProvider>().GetMetadataProvider(DeclarationType.Table);

			ParametersMap tableParameters = FilterSchemaFromParameters(parameters);

			return await tableProvider.GetDeclarationsAsync(context, tableParameters, cancellationToken);
		}

		/// <summary>
		/// Keeps only the schema name and drops the object name and the other parameters. With no
		/// schema, the map is empty.
		/// </summary>
		private ParametersMap FilterSchemaFromParameters(ParametersMap parameters)
		{
			ParametersMap parametersMap = new();
			if (parameters.TryGet(ChatToolParameters.SchemaName.Name, out var schema))
				parametersMap.Add(ChatToolParameters.SchemaName.Name, schema);
			return parametersMap;
		}

		private bool EqualNames(ISchemaObjectNameConverter nameConverter, string x, string y)
		{
			return nameConverter.Compare(x, y, ValidateOptions.MatchCase) == 0;
		}

		private bool IsReferencedTable(ISchemaObjectNameConverter nameConverter, IDeclarationReference reference, IDeclaration table)
		{
			// Unresolved references and references without names never match. Only the last name
			// part is compared, so qualifiers before it are ignored.
			return reference.State != ReferenceState.NotResolved && reference.ReferenceNames != null && EqualNames(nameConverter, reference.ReferenceNames.Last(), table.Name);
		}

		#endregion
	}
}
