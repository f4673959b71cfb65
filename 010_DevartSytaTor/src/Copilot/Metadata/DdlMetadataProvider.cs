/*
 * Produces the DDL script of one database object named in a chat tool call. The objectType
 * parameter is converted to a DbObjectType, and the declaration provider for that type is found. A
 * declaration matching the name parameter is looked up, and the object is built through the
 * connection's object cache and passed to ISqlScriptGenerator. Failures come back as an empty or
 * short text result, some carrying a MetadataProviderException, rather than as thrown exceptions.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Devart.SytaTor.Copilot.Data;
using Devart.SytaTor.DeclarationRepository;
using Devart.Shell;
using Devart.Shell.Common;

namespace Devart.SytaTor.Copilot.Metadata
{
  public class DdlMetadataProvider : IDbObjectMetadataProvider
  {
    private readonly IIocContainer _container;

    public DdlMetadataProvider(IIocContainer container)
    {
      _container = container;
    }

    public async Task<ObjectMetadataResult> GetMetadataAsync(CopilotContext context, ParametersMap parameters, CancellationToken cancellationToken)
    {
      if (!context.Metadata.IsValid)
        return ObjectMetadataResult.Empty;

      var objectType = parameters.Get(ChatToolParameters.ObjectType.Name);
      var objectName = parameters.Get(ChatToolParameters.ObjectName.Name);

      var dbObjectType = _container.Resolve<IDbObjectTypeConverter>().FromString(objectType);
      // An unrecognised type string ends the call with an error result, before any provider is
      // looked up.
      if (dbObjectType == DbObjectType.Unknown)
        return new(string.Empty, 0, new MetadataProviderException("Cannot resolve object type: " + objectType));

      var metadataProvider = _container.Resolve<ICopilotMetadataProvider>().GetMetadataProvider((BitSet)dbObjectType);
      // Providers that cannot list declarations give a text-only result with no error attached.
      if (metadataProvider is not IDeclarationMetadataProvider focused)
        return new("DDL not found", 0, null);
      
      var nameConverter = _container.Resolve<ISchemaObjectNameConverter>();

      // Only the schema parameter is forwarded, so the provider's listing may be narrowed to one
      // schema while the name match happens here.
      var declarations = await focused.GetDeclarationsAsync(context,
        GetDeclarationsParameters(parameters),
        cancellationToken);

      // Uses the converter's ObjectName comparison rather than plain string equality. When several
      // declarations match, the first one returned wins.
      var declaration = declarations.FirstOrDefault(t => IsNameEquals(nameConverter, t.Name, objectName));
      // A missing match yields empty text together with an exception.
      if (declaration == null)
        return new(string.Empty, 0, new MetadataProviderException($"{metadataProvider.GetType()} does not implement {nameof(IDeclarationMetadataProvider)}"));

      // Qualifiers come from GetFilteringObjectNames: the database name, then the schema if one
      // was given.
      var fullObjectName = nameConverter.GetDbObjectFullName(objectName, GetFilteringObjectNames(context.Metadata.Database, parameters), false);

      var dbObject = _container.Resolve<IDbObjectCache>()
        .GetManager(context.Metadata.Connection)
        .CreateObjectByType(fullObjectName, true, true, false, DbObjectType.ToString(dbObjectType, true));
      
      // The object count is 0; only the generated script text matters to the caller.
      return new(_container.Resolve<ISqlScriptGenerator>().Generate(new List<IDbObject> { dbObject }, GenerateContentType.ObjectsOnly, true), 0, null);
    }

    private ParametersMap GetDeclarationsParameters(ParametersMap parameters)
    {
      var result = new ParametersMap();
      if (parameters.TryGet(ChatToolParameters.SchemaName.Name, out string schema))
        result.Add(ChatToolParameters.SchemaName.Name, schema);
      
      return result;
    }

    /// <summary>
    /// Always starts with the database name, and appends the schema only when present, so the
    /// result has one or two entries.
    /// </summary>
    private string[] GetFilteringObjectNames(string databaseName, ParametersMap parameters)
    {
      var result = new List<string> {databaseName};
      if (parameters.TryGet(ChatToolParameters.SchemaName.Name, out string schema))
        result.Add(schema);
      
      return result.ToArray();
    }

    /// <summary>
    /// Equal means the converter's comparison returns 0 under ObjectName rules.
    /// </summary>
    private bool IsNameEquals(ISchemaObjectNameConverter converter, string objectName, string inputName)
    {
      return converter.Compare(objectName, inputName, ValidateOptions.ObjectName) == 0;
    }
  }
}
