using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Devart.SytaTor;

namespace yK
{
	/// <summary>
	/// Provides base functionality for handling duplex messages from source control commands.
	/// </summary>
	internal class EmptyActionHandler : PbI
	{
		public EmptyActionHandler(qkl model, wok controller)
			: base(model, controller)
		{
		}

		/// <summary>
		/// A no-op action that still honours a cancellation requested before it runs.
		/// </summary>
		protected override Task Hhw(CancellationToken cancellationToken)
		{
			cancellationToken.ThrowIfCancellationRequested();
			return Task.CompletedTask;
		}
	}
}
