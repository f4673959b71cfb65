/*
 * Enumerates comparison targets: a database, a database folder, a source folder, or none.
 */
namespace SourceControlActions
{
  internal enum ComparisonObjectType
  {
    Database,
    DatabaseFolder,
    SourceFolder,
    None
  }
}
