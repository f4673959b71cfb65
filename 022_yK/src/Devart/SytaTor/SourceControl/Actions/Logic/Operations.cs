/*
 * Gives the comparison options used as step labels shorter names within these actions; each
 * constant equals its CompareOptions member.
 */
namespace Devart.SytaTor.SourceControl.Actions.Logic
{
    /// <summary>
    /// The steps of the comparison and synchronization operations.
    /// </summary>
    internal static class Operations
    {
        public const CompareOptions Compare = CompareOptions.Compare;

        public const CompareOptions Synchronize = CompareOptions.Synchronize;

        public const CompareOptions SynchronizeData = CompareOptions.SynchronizeData;

        public const CompareOptions RefreshRepository = CompareOptions.RefreshRepository;

        public const CompareOptions Checkin = CompareOptions.Checkin;
    }
}
