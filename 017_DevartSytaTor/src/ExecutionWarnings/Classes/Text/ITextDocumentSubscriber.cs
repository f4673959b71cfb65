/*
 * Disposable subscriber that registers an IRaiserListener to receive script and query execution
 * callbacks.
 */
using System;

namespace Devart.SytaTor.ExecutionWarnings.Classes.Text
{
	internal interface ITextDocumentSubscriber : IDisposable
	{
		void Subscribe(IRaiserListener listener);
	}
}
