namespace Devart.SytaTor.SourceControl.Actions.Logic
{
    /// <summary>
    /// The sides a step works on: the linked database, the working copy (SourceFolder), the
    /// last-synchronized copy of the shared model (DatabaseFolder).
    /// </summary>
    internal enum ReferencePropertyName
    {
        None = 0,
        Database = 1,
        SourceFolder = 2,
        DatabaseFolder = 3,
    }
}
