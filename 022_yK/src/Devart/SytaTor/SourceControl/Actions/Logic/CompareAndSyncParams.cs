using System.Collections.Generic;
using System.Threading;

namespace Devart.SytaTor.SourceControl.Actions.Logic
{
    /// <summary>
    /// What a logged action works on: the rows chosen (null: the model's) and the cancellation of the run.
    /// </summary>
    internal class CompareAndSyncParams
    {
        public IList<SourceControlRevisionItem> Revisions { get; set; }

        public CancellationToken CancellationToken { get; set; }
    }
}
