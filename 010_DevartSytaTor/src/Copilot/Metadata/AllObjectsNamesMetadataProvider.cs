/*
 * Builds a plain-text attachment for a chat prompt that lists the database objects visible in the
 * current Copilot context. GetMetadataAsync writes the title, server and database lines. It then
 * takes one of two paths, chosen by GroupByParent. The first is a flat summary with one line per
 * object type, pulled from the shared ICopilotMetadataProvider. The second lists declarations
 * grouped under their parent and rendered through IDeclarationFormatter. Subclasses supply the
 * object types and may change the grouping, the database label and which schemas are skipped.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Devart.SytaTor.Copilot.Data;
using Devart.SytaTor.DeclarationRepository;
using Devart.Shell;
using Devart.Shell.Common;

namespace Devart.SytaTor.Copilot.Metadata
{
  /// <summary>
  /// Attaches all available object (within the current context) names to chat's prompt.
  /// </summary>
  public abstract class AllObjectsNamesMetadataProvider : IDbObjectMetadataProvider
  {
    /// <summary>
    /// Written as the first line of every attachment that is produced.
    /// </summary>
    public static string AttachmentName = "OBJECTS ATTACHMENT";
    private readonly IIocContainer _container;

    public AllObjectsNamesMetadataProvider(
      IIocContainer container)
    {
      _container = container;
    }

    /// <summary>
    /// When true, declarations are listed under their parent objects instead of as one summary line
    /// per object type.
    /// </summary>
    protected virtual bool GroupByParent => false;
    
    protected virtual bool AllowEmptyParent => false;

    /// <summary>
    /// Label used in the name and contents lines, e.g. "Database name: Sales" followed by "Database
    /// contains:".
    /// </summary>
    protected virtual string DatabaseAlias => "Database";

    /// <summary>
    /// Receives the parent's name, which is empty when a declaration has no parent. The default
    /// therefore drops parentless declarations, which also keeps null out of the grouping
    /// dictionary's keys.
    /// </summary>
    protected virtual bool IgnoreSchema(CopilotContext context, string schemaName) => string.IsNullOrEmpty(schemaName);

    /// <summary>
    /// Declaration types to list, in output order.
    /// </summary>
    protected abstract BitSet[] GetObjectTypes(CopilotContext context);

    public async Task<ObjectMetadataResult> GetMetadataAsync(CopilotContext context, ParametersMap parameters, CancellationToken cancellationToken)
    {
      // Without valid metadata nothing is attached, not even the title line.
      if (!context.Metadata.IsValid)
        return ObjectMetadataResult.Empty;

      var result = new StringBuilder();
      result.AppendLine(AttachmentName);

      this.AppendHeader(result, context);
      result.AppendLine($"{DatabaseAlias} name: {context.Metadata.Database}");
      result.AppendLine($"{DatabaseAlias} contains:");

      return GroupByParent
        ? await GetMetadataByParent(result, context, cancellationToken)
        : await GetMetadataSimple(result, context, cancellationToken);
    }

    private async Task<ObjectMetadataResult> GetMetadataSimple(StringBuilder result, CopilotContext context, CancellationToken cancellationToken)
    {
      var objectsCount = 0;
      var metadataProvider = _container.Resolve<ICopilotMetadataProvider>();
      foreach (var declarationType in GetObjectTypes(context))
      {
        // Each type gets a fresh, empty parameter map, so the per-type provider returns its
        // unfiltered listing.
        var focused = await metadataProvider.GetMetadataAsync(declarationType, context, new ParametersMap(), cancellationToken);
        // Checked after each await, so a cancelled request stops before the next type is queried.
        cancellationToken.ThrowIfCancellationRequested();

        objectsCount += focused.ObjectsCount;
        // A type with text produces e.g. "<type>(3):<text>". One without text still gets a count
        // line such as "<type>(0)", so every requested type appears.
        if (!string.IsNullOrEmpty(focused.Text))
          result.Append($"{DeclarationType.ToDbObjectConstant(declarationType)}({focused.ObjectsCount}):").AppendLine(focused.Text);
        else
          result.AppendLine($"{DeclarationType.ToDbObjectConstant(declarationType)}({focused.ObjectsCount})");
      }

      return new ObjectMetadataResult(result.ToString(), objectsCount, null);
    }
    
    private async Task<ObjectMetadataResult> GetMetadataByParent(StringBuilder result, CopilotContext context, CancellationToken cancellationToken)
    {
      var objectsCount = 0;
      // Maps parent declaration to declaration type to declarations, filled in the order the
      // providers return them.
      var grouppedObjects = new Dictionary<IDeclaration, Dictionary<BitSet, IList<IDeclaration>>>();

      var metadataProvider = _container.Resolve<ICopilotMetadataProvider>();
      foreach (var declarationType in GetObjectTypes(context))
      {
        // The cast requires every type from GetObjectTypes to map to an
        // IDeclarationMetadataProvider; any other provider makes it throw InvalidCastException.
        var focused = (IDeclarationMetadataProvider)metadataProvider.GetMetadataProvider(declarationType);
        // Materialised once so the declarations can be both iterated and counted.
        var declarations = (await focused.GetDeclarationsAsync(context, new(), cancellationToken)).ToArray();
        cancellationToken.ThrowIfCancellationRequested();

        foreach (var declaration in declarations)
        {
          var schemaName = declaration.Parent?.Name ?? string.Empty;
          if (IgnoreSchema(context, schemaName))
            continue;

          // An override of IgnoreSchema that keeps empty names must still keep null parents out,
          // because a null dictionary key throws.
          if (!grouppedObjects.TryGetValue(declaration.Parent, out var bySchema))
          {
            bySchema = new Dictionary<BitSet, IList<IDeclaration>>();
            grouppedObjects[declaration.Parent] = bySchema;
          }

          if (!bySchema.TryGetValue(declarationType, out var byType))
          {
            byType = new List<IDeclaration>();
            bySchema[declarationType] = byType;
          }

          byType.Add(declaration);
        }

        // The total counts every declaration returned, including those skipped by IgnoreSchema.
        objectsCount += declarations.Length;
      }

      foreach (var schemaAndObjects in grouppedObjects)
      {
        // One heading per parent, built from the parent's own type constant and its string form in
        // backticks. Each declaration type under it follows on its own line with its count and
        // formatted names.
        result.AppendLine($"{DeclarationType.ToDbObjectConstant(schemaAndObjects.Key.Type)}:`{schemaAndObjects.Key}`");
        foreach (var objectsInSchema in schemaAndObjects.Value)
        {
          result.Append($"{DeclarationType.ToDbObjectConstant(objectsInSchema.Key)}(count={objectsInSchema.Value.Count}):")
            .AppendLine(_container.Resolve<IDeclarationFormatter>().Format(objectsInSchema.Key, objectsInSchema.Value));
        }
      }

      return new ObjectMetadataResult(result.ToString(), objectsCount, null);
    }

    private void AppendHeader(StringBuilder result, CopilotContext context)
    {
      // Reads the ServerNameAndVersion property of the connection's server information.
      result.AppendLine($"Server: {context.Metadata.Connection.ServerInformation.GetProperty("ServerNameAndVersion")}");
    }
  }
}
