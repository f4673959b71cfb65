/*
 * Progress contract for the invalid-object search, adding a found-object event, a message tied to
 * a found object, and cancellation.
 */
using System;
using Devart.SytaTor.FindInvalidObjects.Models;
using Devart.SytaTor.Repository;
using Devart.Shell;

namespace Devart.SytaTor.FindInvalidObjects.Interfaces
{
    public interface IFindInvalidObjectProgress : IProgress, IDisposable
    {
        event EventHandler<EventArgs<InvalidObjectModel>> InvalidObjectFound;
        void SetMessage(string message, InvalidObjectModel model);
        void Cancel();
    }
}
