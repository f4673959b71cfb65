namespace Devart.SytaTor.SourceControl
{
  /// <summary>
  /// Represents the comparison object type.
  /// </summary>
  public enum ComparisonObjectType : byte
  {
    /// <summary>
    /// Represents a schema object.
    /// </summary>
    Schema,

    /// <summary>
    /// Represents a data object.
    /// </summary>
    Data
  }
}
