using System.Collections.Generic;

namespace Devart.SytaTor
{
	/// <summary>
	/// The window that shows a hierarchy's nodes.
	/// </summary>
	public interface IHierarchyWindow
	{
		IList<INode> SelectedNodes { get; }

		void SelectNode(INode node, bool ensureVisible);

		/// <summary>
		/// The node that shows the object (a connection, a database object), or null.
		/// </summary>
		INode FindNode(object nodeObject);
	}
}
