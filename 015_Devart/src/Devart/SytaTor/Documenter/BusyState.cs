namespace Devart.SytaTor.Documenter
{
    /// <summary>
    /// What the documenter designer is doing: idle, loading the databases, building the documentation, showing the
    /// generation options, or after a build was cancelled or finished.
    /// </summary>
    public enum BusyState
    {
        Ready,
        Loading,
        Building,
        Options,
        Canceled,
        Finished
    }
}
