using System;
using System.Threading;

namespace Devart.SytaTor.Repository
{
	/// <summary>
	/// Progress of a long task: values, a message, errors and the token that cancels it.
	/// </summary>
	public interface IProgress
	{
		CancellationToken CancellationToken { get; set; }

		int CurrentValue { get; set; }

		int MaxValue { get; set; }

		int StartValue { get; set; }

		void StartProgress(string message);

		void SetMessage(string message);

		void SetMessage(Exception exception);

		void FinishProgress();
	}
}
