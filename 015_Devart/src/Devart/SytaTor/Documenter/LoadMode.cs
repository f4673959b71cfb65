namespace Devart.SytaTor.Documenter
{
    /// <summary>
    /// What opening a project does with a connection it names that this machine lacks. The first
    /// three follow the buttons of the question asked (create, choose, cancel).
    /// </summary>
    public enum LoadMode
    {
        CreateNewConnection = 0,

        ChooseExistingConnection = 1,

        SkipConnection = 2,

        /// <summary>
        /// Asks nothing (the command line): a connection the project names is made from its
        /// connection string, as CreateNewConnection does.
        /// </summary>
        DatabaseFileSystemCode = CreateNewConnection
    }
}
