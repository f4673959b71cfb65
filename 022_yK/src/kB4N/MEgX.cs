using Devart.SytaTor.Controls;

namespace kB4N
{
    /// <summary>
    /// Task list row that keeps the task it was made from, so progress callbacks can find their row
    /// by reference.
    /// </summary>
    internal class MEgX : TaskViewModel
    {
        private ABTz task;

        public MEgX(ABTz task)
        {
            SetTask(task);
        }

        [System.Runtime.CompilerServices.SpecialName]
        public ABTz mEgC() { return task; }

        [System.Runtime.CompilerServices.SpecialName]
        private void SetTask(ABTz value) { task = value; }
    }
}
