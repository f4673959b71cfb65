namespace Devart.SytaTor
{
	/// <summary>
	/// One connection's tree in the Database Explorer.
	/// </summary>
	public interface IHierarchy
	{
		IHierarchyWindow HierarchyWindow { get; }

		/// <summary>
		/// Drops the object on the server and removes its node; with confirm the user is asked first. False where it was not
		/// dropped.
		/// </summary>
		bool DeleteObject(IDbObject dbObject, bool confirm);

		/// <summary>
		/// Expands the nodes along path (the names from the connection down to the object); the node reached, or null.
		/// </summary>
		INode ExpandPath(string[] path, bool refresh, bool expandLast, bool createNodes);

		/// <summary>
		/// The children of the node; null: the hierarchy's top nodes.
		/// </summary>
		System.Collections.Generic.IEnumerable<INode> GetChildren(INode parent);

		/// <summary>
		/// Redraws the node's status (its source-control link, say).
		/// </summary>
		void UpdateNodeStatus(INode node);
	}
}
