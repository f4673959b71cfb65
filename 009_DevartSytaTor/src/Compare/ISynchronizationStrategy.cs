using Devart.Shell;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// How a synchronization's script reaches its destination (the target, or a file), with the
	/// parameters it was made for.
	/// </summary>
	public interface ISynchronizationStrategy
	{
		SynchronizationFactoryParameters Parameters { get; }

		IErrorProvider ErrorProvider { get; set; }
	}
}
