/*
 * Owns one cancellation source for the search: its token is handed out through CancellationToken,
 * Cancel signals it and Dispose releases it, so Cancel is only valid before Dispose.
 */
using System;
using System.Threading;
using Devart.SytaTor.FindInvalidObjects.Interfaces;
using Devart.SytaTor.FindInvalidObjects.Models;
using Devart.Shell;

namespace Devart.SytaTor.FindInvalidObjects
{
	/// <summary>
	/// The command line's progress sink for one search: turns each call into an event, and keeps the database being
	/// searched (StartProgress names it) for the events' handlers.
	/// </summary>
	public class FindInvalidObjectProvider : IFindInvalidObjectProgress
	{
		private readonly CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
		private string currentDatabase;

		public FindInvalidObjectProvider ()
		{
			// If CancellationToken is later set to another token, Cancel no longer reaches it,
			// since Cancel always acts on the private source.
			CancellationToken = cancellationTokenSource.Token;
			// Progress runs from StartValue 0 to 100 unless a caller changes MaxValue.
			MaxValue = 100;
		}

		public event EventHandler<EventArgs<InvalidObjectModel>> InvalidObjectFound;

		public event Action<string> StageStarted;

		public event Action FindCompleted;

		public event Action<string> MessageProgressed;

		public event Action<Exception> ErrorHappened;

		public CancellationToken CancellationToken { get; set; }

		public int CurrentValue { get; set; }

		public int MaxValue { get; set; }

		public int StartValue { get; set; }

		public string GetCurrentDatabase ()
		{
			return currentDatabase;
		}

		public void StartProgress (string message)
		{
			currentDatabase = message;
			StageStarted?.Invoke(message);
		}

		public void SetMessage (string message)
		{
			MessageProgressed?.Invoke(message);
		}

		public void SetMessage (Exception exception)
		{
			ErrorHappened?.Invoke(exception);
		}

		/// <summary>
		/// The message text is not passed on: handlers get only the model, with this provider as
		/// sender.
		/// </summary>
		public void SetMessage (string message, InvalidObjectModel model)
		{
			InvalidObjectFound?.Invoke(this, new EventArgs<InvalidObjectModel>(model));
		}

		public void FinishProgress ()
		{
			FindCompleted?.Invoke();
		}

		public void Cancel ()
		{
			cancellationTokenSource.Cancel();
		}

		public void Dispose ()
		{
			cancellationTokenSource.Dispose();
		}
	}
}
