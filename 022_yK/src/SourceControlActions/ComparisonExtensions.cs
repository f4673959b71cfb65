/*
 * Runs a comparison and turns any error it reports into an exception, and picks whichever side of
 * a comparison object is present. RunComparison attaches a handler before Start and detaches it
 * after Start returns, then throws if a message was recorded.
 */
using System;
using System.Collections.Generic;
using Devart.SytaTor;
using Devart.SytaTor.Compare;
using Devart.Shell;
using Devart.SytaTor.VersionControl;
using Devart.SytaTor.SourceControl;


namespace SourceControlActions
{
    static class DataComparisonExtensions
    {
        public static void RunComparison(this IDataComparison comparison)
        {
            string errorMessage = null;
            EventHandler<ComparisonErrorEventArgs> onError = (object s, ComparisonErrorEventArgs e) =>
            {
                // Only the last reported message is kept if several errors are raised.
                errorMessage = e.ErrorMessage;
                // Setting Stop and Handled asks the comparison to end at the first error.
                e.Action = ErrorAction.Stop;
                e.Handled = true;
            };
            comparison.Error += onError;
            comparison.Start(ComparisonOperationType.Comparer, true);
            comparison.Error -= onError;
            // A null message means no error with a message was reported.
            if (errorMessage != null)
            {
                throw new MessageException(errorMessage);
            }
        }
    }

    static class ComparisonObjectExtensions
    {
        public static IDbObject GetDbObject(this km attribute)
        {
            return attribute.AP() ?? attribute.Ah();
        }

        public static IDbObject GetSourceOrTarget(this IComparisonObject comparisonObject)
        {
            // Source is preferred, and Target is used when Source is null.
            return comparisonObject.Source ?? comparisonObject.Target;
        }
    }
}
