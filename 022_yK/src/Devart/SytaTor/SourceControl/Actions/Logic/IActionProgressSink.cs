namespace Devart.SytaTor.SourceControl.Actions.Logic
{
    /// <summary>
    /// Where an action's steps report how they go (the document's progress panel).
    /// </summary>
    internal interface IActionProgressSink
    {
        void OnStepChanged(ILogAction step);
    }
}
