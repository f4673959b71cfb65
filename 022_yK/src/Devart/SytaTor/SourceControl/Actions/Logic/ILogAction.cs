namespace Devart.SytaTor.SourceControl.Actions.Logic
{
    /// <summary>
    /// One logged step of an action.
    /// </summary>
    internal interface ILogAction
    {
        CompareOptions Operation { get; }

        LogActionState State { get; }

        string Message { get; }
    }
}
