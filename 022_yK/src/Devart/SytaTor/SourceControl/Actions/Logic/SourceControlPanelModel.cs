/*
 * Collects the steps an action reports, in first-report order, and raises StepsChanged on every
 * report or clear. The list is guarded by a lock, and readers get a copy.
 */
using System;
using System.Collections.Generic;

namespace Devart.SytaTor.SourceControl.Actions.Logic
{
    /// <summary>
    /// What the source-control document shows of the running action: its steps as they go.
    /// </summary>
    internal class SourceControlPanelModel : IActionProgressSink
    {
        private readonly List<ILogAction> steps = new List<ILogAction>();

        public event EventHandler StepsChanged;

        public IList<ILogAction> Steps
        {
            get
            {
                lock (steps)
                    return steps.ToArray();
            }
        }

        public void OnStepChanged(ILogAction step)
        {
            lock (steps)
            {
                // A step reports on each state change but is listed only once.
                if (!steps.Contains(step))
                    steps.Add(step);
            }
            // The event is raised outside the lock, so handlers can read Steps without blocking.
            StepsChanged?.Invoke(this, EventArgs.Empty);
        }

        public void Clear()
        {
            lock (steps)
                steps.Clear();
            StepsChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
