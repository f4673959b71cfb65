using Devart.Shell;

namespace Devart.SytaTor.ObjectExplorer.Options
{
	/// <summary>
	/// The Database Explorer's option group ("DbExplorer"); a provider's group adds its options.
	/// </summary>
	public abstract class DbExplorerOptionGroup : OptionGroup
	{
		public const string GroupName = "DbExplorer";
	}
}
