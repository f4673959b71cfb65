using Devart.Shell;

namespace Devart.SytaTor
{
	/// <summary>
	/// The Database Explorer: the tree of each connection's objects. Window is null where the program shows no explorer.
	/// </summary>
	public interface IExplorerService
	{
		IToolWindow Window { get; }

		IHierarchy GetHierarchy(IDataConnectionSupport connectionSupport);

		/// <summary>
		/// The explorer's tree and its selected nodes; null where no explorer is shown.
		/// </summary>
		IHierarchyWindow HierarchyWindow { get; }

		/// <summary>
		/// The connection of the explorer's selection; null for none.
		/// </summary>
		IDataConnection CurrentConnection { get; }
	}
}
