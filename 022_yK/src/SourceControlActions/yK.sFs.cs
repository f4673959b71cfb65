using System.Runtime.CompilerServices;
using System.Threading;

namespace SourceControlActions
{
	/// <summary>
	/// Base for the messages that carry a cancellation token.
	/// </summary>
	internal abstract class sFs
	{
		public CancellationToken rFh()
		{
			return cancellationToken;
		}

		public void nFv(CancellationToken value)
		{
			cancellationToken = value;
		}

		private CancellationToken cancellationToken;
	}
}
