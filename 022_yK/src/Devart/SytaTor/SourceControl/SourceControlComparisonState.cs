namespace Devart.SytaTor.SourceControl
{
  /// <summary>
  /// Specifies the comparison state of the source control item.
  /// </summary>
  public enum SourceControlComparisonState : byte
  {
    /// <summary>
    /// Exists in the source.
    /// </summary>
    InSource,

    /// <summary>
    /// Exists in the target.
    /// </summary>
    InTarget,

    /// <summary>
    /// The source and target items are equal.
    /// </summary>
    Equal,

    /// <summary>
    /// The source and target items are different.
    /// </summary>
    Different,

    /// <summary>
    /// Local items have been changed.
    /// </summary>
    LocalChangedRemoteUnlinked,

    /// <summary>
    /// Remote items have been changed.
    /// </summary>
    RemoteChangedLocalUnlinked,

    /// <summary>
    /// Both local and remote items have been changed.
    /// </summary>
    BothChanged,

    /// <summary>
    /// The source and target items are different (the data comparison's name for Different).
    /// </summary>
    Changed = Different
  }
}
