using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Devart.SytaTor.Copilot.Data;
using Devart.SytaTor.DeclarationRepository;
using Devart.SytaTor.SqlComplete;
using Devart.Shell;
using Devart.Shell.Common;

namespace Devart.SytaTor.Copilot.Metadata
{
	/// <summary>
	/// Represents a provider for retrieving metadata about routine parameters.
	/// </summary>
	public class RoutineParametersMetadataProvider : IDbObjectMetadataProvider
	{
		#region Constructor(s)

		/// <summary>
		/// Initializes a new instance of the <see cref="RoutineParametersMetadataProvider"/> class.
		/// </summary>
		/// <param name="container">The (<see cref="IIocContainer"/>)IOC container.</param>
		/// <param name="owners">The mask of the owner object types.</param>
		public RoutineParametersMetadataProvider(IIocContainer container, BitSet owners)
		{
			Container = container;
			CodeContext = CodeContexts.CreateOrAlter | CodeContexts.UsingDatabase;
			Owners = owners;
			ObjectType = DeclarationType.Routine;
		}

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
		/// Gets the mask by which the object type is determined.
		/// </summary>
		protected BitSet Owners { get; }
		protected BitSet ObjectType { get; }

		#endregion

		#region Method(s)

		/// <summary>
		/// Asynchronously retrieves metadata for a specified database object using the provided context and parameters.
		/// </summary>
		/// <param name="context">The <see cref="CopilotContext"/> containing metadata connection information and other relevant data.</param>
		/// <param name="parameters">The <see cref="ParametersMap"/> containing parameters required to identify the object for which metadata is to be retrieved.</param>
		/// <param name="cancellationToken">A token to monitor for cancellation requests.</param>
		/// <returns>A task that represents the asynchronous operation. The task result contains the <see cref="ObjectMetadataResult"/> with the retrieved metadata information.</returns>
		public async Task<ObjectMetadataResult> GetMetadataAsync(CopilotContext context, ParametersMap parameters, CancellationToken cancellationToken)
		{
			if (!context.Metadata.IsValid)
				return ObjectMetadataResult.Empty;

			var routineName = parameters.Get(ChatToolParameters.ObjectName.Name);
			// The routine kind must match as well as the name, so a function and a procedure
			// sharing a name are told apart.
			var routineType = DbObjectType.FromString(parameters.Get(ChatToolParameters.ObjectType.Name));

			var result = await GetRoutineParametersMetadataAsync(context, parameters, routineType, routineName, cancellationToken);
			// Null means no routine matched or the match was not composite; both become "not
			// found".
			return result ?? new ObjectMetadataResult("not found");
		}

		/// <summary>
		/// Retrieves metadata for a routine parameters within a database object.
		/// </summary>
		/// <param name="context">The <see cref="CopilotContext"/> containing metadata connection information and other relevant data.</param>
		/// <param name="parameters">The <see cref="ParametersMap"/> containing parameters required to identify the object for which metadata is to be retrieved.</param>
		/// <param name="routineType">The object type of the current routine.</param>
		/// <param name="routineName">The name of the current routine.</param>
		/// <param name="cancellationToken">The <see cref="CancellationToken"/>.</param>
		/// <returns>An <see cref="ObjectMetadataResult"/> containing metadata for the routine parameters, or <c>null</c> if the routine is not found.</returns>
		private async Task<ObjectMetadataResult> GetRoutineParametersMetadataAsync(CopilotContext context,
				ParametersMap parameters, BitSet routineType, string routineName,
				CancellationToken cancellationToken)
		{
			// Throws NotSupportedException if no Routine provider is registered.
			IDeclarationMetadataProvider routineProvider = (IDeclarationMetadataProvider)Container.Resolve<ICopilotMetadataProvider>().GetMetadataProvider(DeclarationType.Routine);

			var nameConverter = Container.Resolve<ISchemaObjectNameConverter>();

			// Only the schema is passed, so every routine of the schema is returned and matched
			// below by type and name.
			var searchDefinitionFilter = FilterSchemaFromParameters(parameters);

			var declarationTask = routineProvider
				.GetDeclarationsAsync(context, searchDefinitionFilter, cancellationToken);
			var routineDeclarations = await declarationTask;

			// Find the routine declaration
			var routine = routineDeclarations.FirstOrDefault(t => t.Type == routineType && EqualNames(nameConverter, t.Name, routineName));
			// Only composite declarations carry members. A matched routine that is not composite
			// yields null.
			if (routine is ICompositeDeclaration compositeRoutine)
			{
				// Members load lazily. The Routine | Parameter provider is called only to load
				// them; its result is not used. That combined type must be registered, or the call
				// throws.
				if (compositeRoutine.Members.NeedLoadMembers)
				{
					await ((IDeclarationMetadataProvider)Container.Resolve<ICopilotMetadataProvider>().
						GetMetadataProvider(compositeRoutine.Type | DeclarationType.Parameter))
						.GetDeclarationsAsync(context, parameters, cancellationToken);
				}

				// Retrieve parameter declarations for the resolved functions
				var parameterDeclarations = compositeRoutine.Members.GetMembersByMask(DeclarationType.Parameter | DeclarationType.CursorParameter);
				// Cursor parameters are included and formatted together with ordinary parameters.
				var formatter = Container.Resolve<IDeclarationFormatter>();
				var result = formatter.Format(DeclarationType.Parameter, parameterDeclarations);
				return new(result);
			}
			return null;
		}

		/// <summary>
		/// Keeps only the schema name. With no schema, the map is empty.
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
			// Case-sensitive: a name differing only in case is treated as a different routine.
			return nameConverter.Compare(x, y, ValidateOptions.MatchCase) == 0;
		}

		#endregion
	}
}
