/*
 * Declares the result pane: a read-only busy flag, showing and hiding a progress control, and
 * adding one result model at a time.
 */
using System.Windows.Forms;
using Devart.SytaTor.Controls;
using Devart.SytaTor.FindInvalidObjects.Models;

namespace FindInvalidObjectsViews
{
    internal interface IInvalidObjectsResultView
    {
        bool IsBusy { get; }

        void ShowProgress(ProgressControl progressControl);

        void HideProgress();

        void AddResult(InvalidObjectModel model);
    }
}
