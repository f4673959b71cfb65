/*
 * Enumerates source-control actions such as refresh, get latest, commit, undo and revert, plus
 * None.
 */
using System.Runtime.CompilerServices;

namespace SourceControlActions
{
  internal enum SourceControlObjectType
  {
    Refresh,
    GetLatest,
    Commit,
    Undo,
    Revert,
    GetDependencies,
    UpdateDf,
    CleanDf,
    None,
  }
}
