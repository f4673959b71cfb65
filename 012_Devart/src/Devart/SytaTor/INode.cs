namespace Devart.SytaTor
{
	/// <summary>
	/// A node of the Database Explorer tree and the object it shows.
	/// </summary>
	public interface INode
	{
		INode ParentNode { get; }

		object NodeObject { get; }

		IHierarchy ParentHierarchy { get; }

		bool IsExpanded { get; }

		string DisplayText { get; }

		/// <summary>
		/// The hierarchy the node roots (a connection's databases), or null.
		/// </summary>
		IHierarchy NestedHierarchy { get; }

		/// <summary>
		/// The hint shown over the node.
		/// </summary>
		string ToolTip { get; }
	}
}
