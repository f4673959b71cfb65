namespace Devart.SytaTor.SourceControl.Actions.Logic
{
    /// <summary>
    /// The steps a source-control action logs: comparing, synchronizing schema or data, refreshing a
    /// side, checking in.
    /// </summary>
    internal enum CompareOptions
    {
        None = 0,
        Compare = 1,
        Synchronize = 2,
        SynchronizeData = 3,
        RefreshRepository = 4,
        UpdateDf = 5,
        Checkin = 6,
        GetLatest = 7,
        Commit = 8,
    }
}
