using System.Runtime.CompilerServices;
using System.Threading;

namespace SourceControlActions
{
	/// <summary>
	/// Base for the messages that carry a cancellation token.
	/// </summary>
	internal abstract class OperationParameters
	{
		public CancellationToken GetCancellationToken()
		{
			return cancellationToken;
		}

		public void SetCancellationToken(CancellationToken value)
		{
			cancellationToken = value;
		}

		private CancellationToken cancellationToken;
	}
}
