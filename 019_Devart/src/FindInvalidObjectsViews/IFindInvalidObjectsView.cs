/*
 * Declares the main search view: flags that enable analysis and script generation, a ready
 * message, and showing or hiding a progress control. Because it extends ISynchronizeInvoke,
 * callers can marshal these calls onto the view's thread.
 */
using System.ComponentModel;
using Devart.SytaTor.Controls;

namespace FindInvalidObjectsViews
{
    internal interface IFindInvalidObjectsView : ISynchronizeInvoke
    {
        bool CanAnalyze { get; set; }

        bool CanGenerateScript { get; set; }

        void OnReady(string message);

        void ShowProgress(ProgressControl progressControl);

        void HideProgress();
    }
}
