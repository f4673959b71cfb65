/*
 * Implements the invalid-object progress contract as a relay: each reporting call raises a
 * matching event (Started, TextChanged, Error, Finished, CurrentValueChanged or
 * InvalidObjectFound) for listeners such as a UI. Cancellation goes through one
 * CancellationTokenSource whose token is captured at construction. Cancel and Dispose both trigger
 * it, and Dispose then releases the source.
 */
using System;
using System.Threading;
using Devart.SytaTor.FindInvalidObjects.Models;
using Devart.Shell;

namespace Devart.SytaTor.FindInvalidObjects.Interfaces
{
	class Progress : IFindInvalidObjectProgress
	{
		private readonly CancellationTokenSource _cancellationTokenSource;
		private readonly CancellationToken _token;
		private int _currentValue;
		private int _maxValue;
		private int _startValue;
		private string _progressText;

		public Progress()
		{
			_cancellationTokenSource = new CancellationTokenSource();
			_token = _cancellationTokenSource.Token;
			// The range defaults to 100 so percentage-style reporting works without setting
			// MaxValue; StartValue stays 0 until set.
			MaxValue = 100;
		}

		public void Dispose()
		{
			// Cancel comes before disposal so that work observing CancellationToken is signalled
			// before the source goes away.
			Cancel();
			_cancellationTokenSource.Dispose();
		}

		public CancellationToken CancellationToken
		{
			get
			{
				return _token;
			}
		}

		public int CurrentValue
		{
			get { return _currentValue; }
			set
			{
				_currentValue = value;
				// Listeners are notified on every assignment, even when the value is unchanged.
				CurrentValueChanged?.Invoke(_currentValue);
			}
		}

		public int MaxValue
		{
			get { return _maxValue; }
			set { _maxValue = value; }
		}

		public int StartValue
		{
			get { return _startValue; }
			set { _startValue = value; }
		}

		public string ProgressText
		{
			get { return _progressText; }
			private set { _progressText = value; }
		}

		public void Cancel()
		{
			_cancellationTokenSource.Cancel();
		}

		#region IProgress Members

		public event EventHandler<Shell.EventArgs<InvalidObjectModel>> InvalidObjectFound;

		public void FinishProgress()
		{
			Finished?.Invoke();
		}

		public void SetMessage(string message, InvalidObjectModel found)
		{
			InvalidObjectFound?.Invoke(this, new Shell.EventArgs<InvalidObjectModel>(found));
		}

		public void SetMessage(string message)
		{
			TextChanged?.Invoke(message);
		}

		public void SetMessage(Exception error)
		{
			Error?.Invoke(error);
		}

		public void StartProgress(string progressText)
		{
			// ProgressText is set before Started fires, so handlers can read it from the object as
			// well as from the argument.
			ProgressText = progressText;
			Started?.Invoke(progressText);
		}

		public event Action<string> Started;

		public event Action Finished;

		public event Action<string> TextChanged;

		public event Action<Exception> Error;

		public event Action<int> CurrentValueChanged;
		#endregion
	}
}
