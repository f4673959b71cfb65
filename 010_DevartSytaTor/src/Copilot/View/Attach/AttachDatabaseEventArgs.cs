using System;

namespace Devart.SytaTor.Copilot.View.Attach {
  /// <summary>
  ///     Provides data for the attach database event.
  /// </summary>
  public class AttachDatabaseEventArgs : EventArgs {
    /// <summary>
    /// Both fields stay null or empty when the parameterless constructor is used.
    /// </summary>
    private readonly IDataConnectionSupport _connectionSupport;
    private readonly string _databaseName;

    /// <summary>
    /// Initializes a new instance of the <see cref="AttachDatabaseEventArgs" /> class.
    /// </summary>
    public AttachDatabaseEventArgs() { }

    /// <summary>
    /// Initializes a new instance of the <see cref="AttachDatabaseEventArgs" /> class.
    /// </summary>
    /// <param name="connectionSupport">The connection support instance.</param>
    /// <param name="databaseName">The name of the database to attach.</param>
    public AttachDatabaseEventArgs(IDataConnectionSupport connectionSupport, string databaseName) {
      _connectionSupport = connectionSupport;
      _databaseName = databaseName;
    }

    /// <summary>
    /// Gets the connection support instance.
    /// </summary>
    public IDataConnectionSupport ConnectionSupport => _connectionSupport;

    /// <summary>
    /// Gets the name of the database to attach.
    /// </summary>
    public string DatabaseName => _databaseName;
  }
}
