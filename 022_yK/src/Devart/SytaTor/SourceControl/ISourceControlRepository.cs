using System;
using System.Collections.Generic;
using Devart.SytaTor.Repository;

namespace Devart.SytaTor.SourceControl
{
  /// <summary>
  /// Represents a repository of database objects.
  /// </summary>
  public interface ISourceControlRepository : IDisposable
  {
    /// <summary>
    /// Fills the repository with objects.
    /// </summary>
    /// <param name="progress">The optional progress indicator.</param>
    void Fill(IProgress progress = null);

    /// <summary>
    /// Gets the list of filled database objects.
    /// </summary>
    IEnumerable<IDbObject> DbObjects { get; }
  }
}
