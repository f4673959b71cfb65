using Devart.SytaTor.Repository;

namespace Devart.SytaTor.FindInvalidObjects.MySql.Strategies.RepositoryStrategy
{
  /// <summary>
  /// Builds the filled repository of one database that the searchers look through.
  /// </summary>
  public interface IInvalidObjectsRepositoryProvider
  {
    IObjectRepository CreateRepository(string databaseName, IDataConnectionSupport connectionSupport);
  }
}
