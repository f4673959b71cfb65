/*
 * Declares the schema, object name and object type parameters that chat tools take, all marked
 * required; their Name values are the keys DdlMetadataProvider reads from ParametersMap.
 */
using Devart.SytaTor.Copilot.Data.Chat;

namespace Devart.SytaTor.Copilot.Metadata
{
  public static class ChatToolParameters
  {
    public static readonly ChatToolParameter SchemaName = new()
    {
      Name = "schema",
      Description = "Target schema name",
      IsRequired = true,
    };

    public static readonly ChatToolParameter ObjectName = new()
    {
      Name = "name",
      Description = "Target object name",
      IsRequired = true
    };

    public static readonly ChatToolParameter ObjectType = new()
    {
      Name = "objectType",
      Description = "Target object type",
      IsRequired = true
    };
  }
}
