using Devart.SytaTor.UI.ProgressControl;

namespace SourceControlOperations
{
    /// <summary>
    /// Task list row that keeps the task it was made from, so progress callbacks can find their row
    /// by reference.
    /// </summary>
    internal class SourceControlTaskViewModel : TaskViewModel
    {
        private ISourceControlTask task;

        public SourceControlTaskViewModel(ISourceControlTask task)
        {
            SetTask(task);
        }

        [System.Runtime.CompilerServices.SpecialName]
        public ISourceControlTask GetTask() { return task; }

        [System.Runtime.CompilerServices.SpecialName]
        private void SetTask(ISourceControlTask value) { task = value; }
    }
}
