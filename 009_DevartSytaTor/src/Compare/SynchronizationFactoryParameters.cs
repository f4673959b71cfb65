using Devart.Shell;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// Where and how a synchronization goes: both sides, the script file it offers, its options
	/// and the document it runs for.
	/// </summary>
	public class SynchronizationFactoryParameters
	{
		public IMetadataProvider SourceProvider { get; set; }

		public IMetadataProvider TargetProvider { get; set; }

		public string DefaultFileName { get; set; }

		public IOptionGroup Options { get; set; }

		public string Moniker { get; set; }

		/// <summary>
		/// The target's objects other objects depend on, where the comparison knows them.
		/// </summary>
		public object TargetDependencies { get; set; }

		/// <summary>
		/// The synchronization's warnings as the wizard left them.
		/// </summary>
		public SynchronizationWarnings Warnings { get; set; }

		/// <summary>
		/// True while the target is made like the source.
		/// </summary>
		public bool SourceToTargetDirection { get; set; } = true;
	}
}
