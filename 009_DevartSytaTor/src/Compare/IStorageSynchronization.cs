using Devart.Shell;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// Writes the script that makes the target like the source for the objects a comparison marked,
	/// and runs it on the target or saves it, as the options' SynchronizeType says.
	/// </summary>
	public interface IStorageSynchronization : IStorageRoutine
	{
		IComparisonResult ComparisonResult { get; }

		bool IsDone { get; }

		void Initialize(IStorageComparison comparison);

		void Initialize(IComparisonResult comparisonResult, IOptionGroup options, IMetadataProvider sourceProvider, IMetadataProvider targetProvider);

		SynchronizationScript GenerateScript();

		SynchronizationScript Synchronize();

		void Cancel();

		/// <summary>
		/// Whether the script makes the target like the source (false: the source like the target).
		/// </summary>
		bool SourceToTargetDirection { get; set; }

		/// <summary>
		/// The name of the document the synchronization runs for, without its extension.
		/// </summary>
		string DocumentBaseName { get; set; }
	}
}
