using Devart.SytaTor.UI.ProgressControl;

namespace SourceControlOperations
{
    /// <summary>
    /// Task list row that keeps the task it was made from, so progress callbacks can find their row
    /// by reference.
    /// </summary>
    internal class MEgX : TaskViewModel
    {
        private ISourceControlTask task;

        public MEgX(ISourceControlTask task)
        {
            SetTask(task);
        }

        [System.Runtime.CompilerServices.SpecialName]
        public ISourceControlTask mEgC() { return task; }

        [System.Runtime.CompilerServices.SpecialName]
        private void SetTask(ISourceControlTask value) { task = value; }
    }
}
