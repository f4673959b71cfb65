using Devart.SytaTor.Compare;

namespace Devart.SytaTor.SourceControl.Actions.Logic
{
    /// <summary>
    /// Runs a data comparison of a link's static data on the calling thread.
    /// </summary>
    internal static class DiffCompareHelper
    {
        public static IComparisonResult DataGetCompareHelper(IDataComparison comparison)
        {
            comparison.Start();
            return comparison.Result;
        }
    }
}
