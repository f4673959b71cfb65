/*
 * Contract exposing a name and a test that says whether a database is a system database.
 */
namespace SqlSearchControls
{
    internal interface IDatabaseInfoProvider
    {
        string Name { get; }

        bool IsSystemDatabase(string databaseName);
    }
}
