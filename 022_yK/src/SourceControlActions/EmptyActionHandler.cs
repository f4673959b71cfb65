using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Devart.SytaTor;

namespace SourceControlActions
{
	/// <summary>
	/// Provides base functionality for handling duplex messages from source control commands.
	/// </summary>
	internal class EmptyActionHandler : SourceControlOperations.SourceControlTask
	{
		public EmptyActionHandler(SourceControlOperations.LinkWizardModel model, Devart.SytaTor.SourceControl.Committing.CommitContext controller)
			: base(model, controller)
		{
		}

		/// <summary>
		/// A no-op action that still honours a cancellation requested before it runs.
		/// </summary>
		protected override Task ExecuteCoreAsync(CancellationToken cancellationToken)
		{
			cancellationToken.ThrowIfCancellationRequested();
			return Task.CompletedTask;
		}
	}
}
