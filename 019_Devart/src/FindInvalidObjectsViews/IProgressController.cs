/*
 * Declares a progress session begun for a set of database names. It hands back the progress
 * reporter and is closed by EndProgress.
 */
using System.Collections.Generic;
using Devart.SytaTor.FindInvalidObjects.Interfaces;

namespace FindInvalidObjectsViews
{
    internal interface IProgressController
    {
        IFindInvalidObjectProgress BeginProgress(IEnumerable<string> databases);

        void EndProgress();
    }
}
